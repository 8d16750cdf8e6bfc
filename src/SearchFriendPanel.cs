/*
 * Fills the search-friend panel with fifteen avatar buttons laid out in a grid of five columns and
 * three rows. Enabling the panel marks it as current, clears earlier dynamic entries and waits. It
 * then starts a second coroutine that clears again and adds one clone every 0.02 seconds, each
 * sending its button message to the interface script's object.
 */
using UnityEngine;
using System.Collections;

public class SearchFriendPanel : MonoBehaviour
{
    public GameObject SearchPlayerPrefab;

    void Start()
    {
    }

    void OnEnable () {
		InterfaceScript._panel = InterfaceScript.curPanel.SEARCHFRIEND;
        StartCoroutine(OnSearchFriendPanel());
    }

    IEnumerator OnSearchFriendPanel()
    {
        InterfaceScript.DestroyDynamics("SearchPlayerDynamic");

        yield return new WaitForSeconds(0.2F);

        StartCoroutine(BuildPlayerIcons());
    }

    IEnumerator BuildPlayerIcons()
    {
        InterfaceScript.DestroyDynamics("SearchPlayerDynamic");

        GameObject _parent = GameObject.Find("SearchFriendPanel/PanelContainer/");

        yield return new WaitForSeconds(0.2F);

        // Columns are 145 units apart, starting at x -290, and the rows sit at y 140, 10 and -120.
        // For example, i = 7 lands in the second row at x 0.
        for (int i = 0; i < 15; i++)
        {
            GameObject _clone = (GameObject)GameObject.Instantiate(SearchPlayerPrefab);
            _clone.transform.parent = _parent.transform;
            _clone.transform.localScale = Vector3.one;
            _clone.name = "OpponentAvatar";

            _clone.GetComponent<UIButtonMessage>().target = Scripts.interfaceScript.gameObject;

            if (i < 5)
            {
                _clone.transform.localPosition = new Vector3((-290 + (i * 145)), 140, 1);
            }
            else if (i < 10)
            {
                _clone.transform.localPosition = new Vector3((-290 + ((i - 5) * 145)), 10, 1);
            }
            else if (i < 15)
            {
                _clone.transform.localPosition = new Vector3((-290 + ((i - 10) * 145)), -120, 1);
            }

            yield return new WaitForSeconds(0.02F);
        }
    }

}
