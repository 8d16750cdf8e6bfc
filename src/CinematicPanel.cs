/*
 * Fills the match intro panel's header and description from the current mode each time the panel
 * is enabled, then plays an intro sound sequence. Outside practice, the champion jingle plays at
 * once and the crowd speeds up and cheers 1.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class CinematicPanel : MonoBehaviour {

	public GameObject bottomBar;
	public GameObject skipButton;
	public GameObject brandingButton;
	public GameObject topBar;

	public UILabel headerLabel;
	public UILabel descriptionLabel;

	private void Awake () {
	}

	private void Update () {
	}

	private void OnEnable () {
		
		if(Scripts.interfaceScript.practiceMode)
		{
			headerLabel.text = Localization.Get("PracticeHeaderLabel");
			descriptionLabel.text = string.Empty;
			
			// The practice description is filled by SetGameModeDescription after a short delay,
			// and it reads GameData.gameMode at that moment.
			Invoke("SetGameModeDescription", 0.01f);
		}
		else if(!TournamentManager.isTournamentActive && !Scripts.interfaceScript.practiceMode)
		{
			headerLabel.text = Localization.Get("QuickMatchHeaderLabel");
			descriptionLabel.text = Localization.Get("OneRoundLabel");
		}
		else if(TournamentManager.isTournamentActive && !Scripts.interfaceScript.practiceMode)
		{
			headerLabel.text = TournamentManager.currentTournament.tournamentData.tournamentName;
			// The key is the tournament state's enum name plus "Label", so a state X looks up
			// "XLabel".
			descriptionLabel.text = Localization.Get(TournamentManager.currentTournament.state.ToString()+"Label");
		}
		
		StartCoroutine(OnCinematicPanel());
	}
	
	//On Cinematic Panel Show up
	private IEnumerator OnCinematicPanel () {
		
		if(!Scripts.interfaceScript.practiceMode)
			Scripts.audioManager.PlaySFX ("Misc/Champion");
		
		yield return new WaitForSeconds (1.2f);
		
		if(!Scripts.interfaceScript.practiceMode)
		{
			Scripts.interfaceScript.SetCrowdSpeed (0.05f);
			Scripts.audioManager.PlaySFX ("Misc/AudienceCheer2");
		}
	}

	public void DisableCinematic () {
	}
	
	private void SetGameModeDescription()
	{
		descriptionLabel.text = Localization.Get("Practice"+GameData.gameMode.gameModeAsString+"Label");
	}
}
