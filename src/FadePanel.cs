/*
 * Each enable restarts the TweenAlpha fade from its beginning and hides the options panel;
 * Deactivate hides this panel.
 */
using UnityEngine;
 
public class FadePanel : MonoBehaviour {
	
    void OnEnable()
    {
 		transform.GetComponent<TweenAlpha>().ResetToBeginning();
		transform.GetComponent<TweenAlpha>().PlayForward();
        
		Scripts.interfaceScript._optionsPanel.SetActive(false);
    }
 
 
    void Start () {
		
    }
	
 	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
	
}
