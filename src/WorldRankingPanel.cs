/*
 * Shows a world ranking of ten rows per page over ten pages, with Up and Down buttons moving
 * between pages. OnEnable finds the arrows, starts the panel coroutine and builds the first page.
 * OnButton stops running coroutines before starting the next build, so two builds never add rows
 * at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldRankingPanel : MonoBehaviour 
{
  GameObject _topButton ;
  GameObject _bottomButton ;
  public GameObject _highscorePrefab;

  /// <summary>
  /// Zero-based page from 0 to _maxPages; PageLabel shows it plus one, so page 0 reads "Page:
  /// 1/10".
  /// </summary>
  int _page;
  int _maxPages = 9;

  void Start(){

  }

  IEnumerator OnWorldRankingPanel()
  {

    InterfaceScript._panel = InterfaceScript.curPanel.WORLDRANKING;

    yield return new WaitForSeconds(0.2f);
    CameraManager.activeCameraScript.mimic.target = GameObject.Find("MenuCamera_Dummy");

    Scripts.interfaceScript._optionsPanel.SetActive(true);
  }

  void OnEnable()
  {
    _topButton = GameObject.Find("WorldRankingPanel/HighscoreContainer/UpButton") ;
    _bottomButton = GameObject.Find("WorldRankingPanel/HighscoreContainer/DownButton") ;

    InterfaceScript.DestroyDynamics("HighscoreDynamic");
    InterfaceScript.PlayTweensInChildren(this.gameObject);

    StartCoroutine(OnWorldRankingPanel());

    StartCoroutine(BuildHighscoreList());

  }

  public void OnTweenFinish()
  {

  }


   IEnumerator BuildHighscoreList()
   {

    // Runs first so the arrows match the new page at once; their colliders stay off until every
    // row is placed.
    CheckButtons();

  

    _topButton.GetComponent<Collider>().enabled = _bottomButton.GetComponent<Collider>().enabled = false;

    yield return new WaitForSeconds(0.2f);  

      InterfaceScript.DestroyDynamics("HighscoreDynamic");
      GameObject _parent = GameObject.Find("WorldRankingPanel/HighscoreContainer");
      GameObject.Find("WorldRankingPanel/HighscoreContainer/PageLabel").GetComponent<UILabel>().text = "Page: " +  (_page + 1) + "/" + (_maxPages + 1);

      for(int i = 0; i < 10; i++)
      {
        // Rank for row i; for example, page 2 row 0 is #21.
        int _cur = i + 10 * _page + 1;

        GameObject _clone = Instantiate(_highscorePrefab) as GameObject;
        _clone.transform.parent = _parent.transform ;
        _clone.transform.localScale = Vector3.one;
        // Rows step down 45 units from y 208, so row 9 sits at -197.
        _clone.transform.localPosition = new Vector3(0, 208 - i * 45, 1);
        _clone.transform.Find("OpponentAvatar").GetComponent<UIButtonMessage>().target = Scripts.interfaceScript.gameObject;

        _clone.transform.FindChild("RankLabel").GetComponent<UILabel>().text = "#" + _cur;
        // A fixed long number divided by the rank, using integer division, so the score falls as
        // the rank grows.
        _clone.transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ":coin:" + (8123453397121/ _cur) ;

        // The short wait per row makes the rows appear one by one.
        yield return new WaitForSeconds(0.01f);


      }

      _topButton.GetComponent<Collider>().enabled = _bottomButton.GetComponent<Collider>().enabled = true;
       CheckButtons();

       
      

   }   

   void OnButton(GameObject _button)
   {

      switch(_button.name)
      {

        case "UpButton":

          // At either end the press returns before the sound plays.
          if(_page > 0) {
            StopAllCoroutines();
            _page--; StartCoroutine(BuildHighscoreList());
          }else{
            return;
          }
          break;

        case "DownButton":

          if(_page < _maxPages) {
            StopAllCoroutines();
            _page++; StartCoroutine(BuildHighscoreList());
          }else{
            return;
          }
          break;

      }//end switch 

     Scripts.audioManager.PlaySFX("Interface/Select");

   } //end function

   void CheckButtons()
   {
     if(_page <= 0)
     {
       _topButton.GetComponent<UIButton>().isEnabled = false;
     }else{
       _topButton.GetComponent<UIButton>().isEnabled = true;
     }

     if(_page >= _maxPages)
     {
       _bottomButton.GetComponent<UIButton>().isEnabled = false;
     }else{
       _bottomButton.GetComponent<UIButton>().isEnabled = true;
     }

   }//end function



} // end class
