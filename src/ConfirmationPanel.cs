/*
 * Sets the confirmation prompt on enable: a quit prompt in practice mode and a forfeit prompt
 * otherwise.
 */
using UnityEngine;

public class ConfirmationPanel : MonoBehaviour {
	
	public UILabel confirmationText;

	// Use this for initialization
	void Start () {}
	
	void OnEnable () {
		
		if(Scripts.interfaceScript.practiceMode)
		{
			confirmationText.text = Localization.Get("QuitConfirmationText");	
		}
		else
		{
			confirmationText.text = Localization.Get("ForfeitConfirmationText");	
		}
	}
}
