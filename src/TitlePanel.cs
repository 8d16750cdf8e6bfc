/*
 * Shows the title screen. On enable it resets state, locks the log-in and practice buttons and
 * points the camera at a dummy target. The OnTitlePanel coroutine then plays sounds and music and
 * reveals the award logo, the branding and the log-in upsell over about three seconds.
 * OnTweenFinish unlocks the two buttons, so it must run after OnEnable has looked them up.
 */
using UnityEngine;
using System.Collections;

public class TitlePanel : MonoBehaviour {
    private GameObject _logInButton;
    private GameObject _practiceButton;
    
    public GameObject awardLogo;
    public GameObject brandingButton;
	public GameObject loginUpsellButton;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
	
	/// <summary>
	/// After 0.2 s it sets the title state and switches audio to the ambience and main theme. After
	/// 1 s more it shows the award logo and branding, and after 2 s more the upsell button.
	/// </summary>
	public IEnumerator OnTitlePanel() {
		
        yield return new WaitForSeconds(0.2f);

        
        InterfaceScript._panel = InterfaceScript.curPanel.TITLE;
       
        Scripts.audioManager.PlaySFX("Interface/Logo");
        Scripts.audioManager.StopSFX("Ambient");
        Scripts.audioManager.PlaySFX("Misc/Ambient", 0.1f, -1);
        
        Scripts.audioManager.StopAllMusic();
        Scripts.audioManager.PlayMusic("MainTheme", 1f, -1);
        yield return new WaitForSeconds(1f);
        awardLogo.SetActive(true);
        brandingButton.SetActive(true);
        yield return new WaitForSeconds(2f);
		
		loginUpsellButton.SetActive(true);
        Scripts.audioManager.PlaySFX("Interface/WindowAppear");

    }

    void OnEnable() {
        InterfaceScript._panel = InterfaceScript.curPanel.TITLE;
        InterfaceScript.PlayTweensInChildren(this.gameObject);

     

        // Both buttons are found by full scene path, and their colliders stay disabled until
        // OnTweenFinish runs.
        _logInButton = GameObject.Find("TitlePanel/PlayButtonContainer/LogInButton");
        _practiceButton = GameObject.Find("TitlePanel/PracticeButtonContainer/PracticeButton");

        _logInButton.GetComponent<BoxCollider>().enabled = false;
        _practiceButton.GetComponent<BoxCollider>().enabled = false;

        // The three intro elements are hidden here and shown again by OnTitlePanel.
        awardLogo.SetActive(false);
        brandingButton.SetActive(false);
        loginUpsellButton.SetActive(false);
        
        
		// The dummy's position tween is enabled and the camera is set to follow the dummy, so the
		// title camera moves with that tween.
		GameObject.Find("TitleCamera_Dummy").GetComponent<TweenPosition>().enabled = true;
		CameraManager.activeCameraScript.mimic.target = GameObject.Find("TitleCamera_Dummy");
		StartCoroutine(OnTitlePanel());
    }

    public void OnTweenFinish() {
        _logInButton.GetComponent<BoxCollider>().enabled = true;
        _practiceButton.GetComponent<BoxCollider>().enabled = true;
    }
	
	
	
	
}
