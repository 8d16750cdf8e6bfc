/*
 * Each time the panel is enabled, it points the title and description localization keys at the
 * current tournament and plays a whistle sound 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class HowToPlayPanel : MonoBehaviour 
{
	private UILocalize _descriptionLabel;
	private UILocalize _eventNameLabel;
	
	
	void Awake()
	{
		
	}
	
	void OnEnable()
	{
		// Looked up by full scene path on every enable, so these objects must keep these names and
		// parents.
		_descriptionLabel = GameObject.Find("HowToPlayPanel/PanelContainer/HowToBG/DescriptionLabel").GetComponent<UILocalize>();
		_eventNameLabel = GameObject.Find("HowToPlayPanel/PanelContainer/HowToBG/EventNameLabel").GetComponent<UILocalize>();

		SetInfo();
		StartCoroutine(OnHowToPlayPanel());
	}
	
	private IEnumerator OnHowToPlayPanel()
	{
		yield return new WaitForSeconds(0.2f);
		Scripts.audioManager.PlaySFX("Interface/WhistleEnd");
	}
	
	void SetInfo()
	{
		// Tournament 3, for example, gives the keys HowToTitle3 and HowToTrnmnt3.
		_eventNameLabel.key = "HowToTitle"+TournamentPanel._currentTournament;
		_descriptionLabel.key = "HowToTrnmnt"+TournamentPanel._currentTournament;
	}
}
