/*
 * Drives the in-game comment overlay: the aiming zone drawn over the ball, pop-up text comments,
 * practice tutorial animations and the bonus breakdown after a shot. Each frame while a ball
 * exists, Update clears the drag state on mouse release, moves the zone button onto the ball's
 * screen position, decides whether it shows, and removes tutorial clones once the ball has stored
 * data. UpdateTutorial advances the tutorial by turning tutorialName and a step counter (reset on
 * enable) into localization and animation keys. BonusOn and BonusOff play the score breakdown in
 * and out.
 */
using UnityEngine;

public class CommentsPanel : MonoBehaviour {
	
	//-------------------------------------
	// VARIABLES
	//-------------------------------------
	
	public string tutorialName;
	public int tutorialScene;
	
	public GameObject comments;
	public GameObject comment;
	public UILabel commentLabel;
	public TweenScale commentTweenScale;
	public TweenAlpha commentTweenAlpha;
	
	public GameObject commentsToggleButton;
	
	public GameObject shot;
	public GameObject detectionZone;
	public GameObject detectionZoneButton;
	
	public GameObject tutorialAnimations;
	public GameObject tutorialAnimation1;
	public GameObject tutorialAnimation2;
	public GameObject tutorialAnimation3;
	public GameObject tutorialAnimation4;
	public GameObject tutorialAnimation5;
	
	public GameObject bonus;
	public GameObject bonusContainer;
	public GameObject bonusHeader;
	public GameObject bonusBall;
	public GameObject bonusTime;
	public GameObject bonusStrength;
	public GameObject bonusCurve;

	public Vector3 ballPosition;
	public GameObject _lastButton;

	bool isStoredData;
	bool isYourTurn;
	bool isPracticeMode;
	bool dragging;

	//--------------------------------------
	// INITIALIZE
	//--------------------------------------
	
	void Awake()
	{
		dragging = false;
	}

	//---------------------------------------
	// UPDATE
	//---------------------------------------
	
	void OnEnable () {

		// Enabling resets the panel for a new mode; tutorial counting restarts at 0, so the first
		// UpdateTutorial call shows step 1.
		isStoredData = false;
		
		shot.SetActive(false);

		bonus.SetActive(false);
		tutorialScene = 0;
		
		Debug.Log("Game mode for comments: " + GameData.gameMode.gameModeAsString);
		this.tutorialName = GameData.gameMode.gameModeAsString;
		
		commentLabel.text = string.Empty;
		
		// Tutorial animations are visible only in practice mode.
		tutorialAnimations.SetActive(Scripts.interfaceScript.practiceMode);

	}

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		
		if(GameModeFunctions.currentBall != null)
		{
			OnMouseRelease();
			UpdateDetectionZone();
		}
		else
			detectionZone.SetActive(false);
		
		// Once the ball reports stored data, tutorial animations are cleared on every frame that
		// the flag stays set.
		if(GameModeFunctions.currentBall != null) {
			
			this.isStoredData = GameModeFunctions.currentBallScript.isStoredData;
			
			if(isStoredData) {
				ClearTutorialAnimation();
			}
		}
	}
	
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------
	
	public void UpdateDetectionZone () {
		
		// Refreshes the flags the visibility test below depends on; isYourTurn is read only
		// outside practice and keeps its old value in practice, where it is not used.
		isPracticeMode = Scripts.interfaceScript.practiceMode;
		isStoredData = GameModeFunctions.currentBallScript.isStoredData;
		
		if(!isPracticeMode)
			isYourTurn = Scripts.interfaceScript._interfacePanel.GetComponent<InterfacePanel>().yourTurn;
		
		ballPosition = GameModeFunctions.currentBall.transform.position;
		
		//Preview Aiming point - using screenspace calulcations. Can only be used withi the "Comments_Panel"
		if(detectionZone.activeSelf)
		{
			Vector3 v = CameraManager.GetActiveCamera().GetComponent<Camera>().WorldToScreenPoint(ballPosition);
			
			// Scale screen position of ball to 960x640 scene
			float scaleX = 960f / Screen.width;
			float scaleY = 640f / Screen.height;
			
			v.x *= scaleX;
			v.y *= scaleY;
			
			// Moves the origin to the centre of the 960x640 layout; on a 1920x1080 screen a ball
			// at pixel (960, 540) scales to (480, 320) and then becomes (0, 0), the middle of the
			// panel.
			v.x -= 960f/2;
			v.y -= 640f/2;
			
			detectionZoneButton.transform.localPosition = v;
		}
		
		// The zone shows only while the shot has no stored data: always in practice, and otherwise
		// only on the player's turn.
		if(isPracticeMode && !isStoredData)
			detectionZone.SetActive (true);
		else if(!isPracticeMode && !isStoredData && isYourTurn)
			detectionZone.SetActive (true);
		else
			detectionZone.SetActive (false);
	}
	
	public void UpdateTutorial () {
		tutorialScene++;
		
		Debug.Log("UpdateTutorial received! Now in tutorial: "+tutorialName +" at scene" + tutorialScene.ToString());
		
		// With tutorialName "FreeKick" and scene 2, this reads "CommentTutorialFreeKick2" and
		// builds "TutorialAnimationFreeKick2".
		Comment("CommentTutorial"+tutorialName+tutorialScene.ToString());
		BuildTutorialAnimation("TutorialAnimation"+tutorialName+tutorialScene.ToString());
	}
	
	public void Comment(string key)
	{
		commentLabel.text = Localization.Get(key);
		
		// Tutorial texts fade after a 10 second delay and other comments after 1.5 seconds; both
		// tweens are reset, so a new comment restarts them even mid-play.
		commentTweenAlpha.delay = key.Contains("Tutorial")?10f :1.5f;
		commentTweenAlpha.ResetToBeginning();
		commentTweenAlpha.PlayForward();
		
		commentTweenScale.ResetToBeginning();
		commentTweenScale.PlayForward();

		Scripts.audioManager.PlaySFX("Interface/Next");
	}
	
	public void OnButton (GameObject _btn) {
		// Remembers the pressed object before dispatching on its name.
		_lastButton = _btn;
		OnButton(_btn.name);	
	}
	
	public void OnButton (string btn) {
		
		Debug.Log("CommentsPanel OnButton received: " + btn);
		
		switch (btn) {
		case "DetectionZoneButton":
			// Dragging starts on the zone button and is cleared by OnMouseRelease on left button
			// up, which Update calls only while a ball exists.
			dragging = true;
			
			break;
		case "OtherZoneButton":
			Scripts.audioManager.PlaySFX("Interface/Disabled");
			
			dragging = false;
			
			break;
		}
	}
	
	public void OnMouseRelease () {
		
		if(Input.GetMouseButtonUp(0))
		{
			dragging = false;
		}
	}
	
	void LateUpdate () {
		if(dragging)
		{
			// LateUpdate runs after every Update, so while dragging the zone sprite ends the frame
			// white.
			if(detectionZone.activeSelf)
				detectionZoneButton.GetComponent<UISprite>().color = Color.white;
		}
	}
	
	public void BuildTutorialAnimation (string tutorialString) {
		Debug.Log("CommentsPanel BuildTutorialAnimation called:");
		
		// Earlier tagged animations are removed before the new one is built.
		ClearTutorialAnimation();
		
		GameObject _anim = tutorialAnimation1;
		
		bool ready = true;
		
		switch(tutorialString)
		{
		case "TutorialAnimationFreeKick1":
			_anim = tutorialAnimation1;
			break;
		case "TutorialAnimationFreeKick2":
			_anim = tutorialAnimation2;
			break;
		case "TutorialAnimationFreeKick3":
			_anim = tutorialAnimation3;
			break;
		case "TutorialAnimationFreeKick4":
			_anim = tutorialAnimation4;
			break;
		case "TutorialAnimationFreeKick5":
			_anim = tutorialAnimation5;
			break;
		default:
			// Only FreeKick steps 1 to 5 have an animation; any other key just leaves the area
			// cleared.
			ready = false;
			break;
		}
		
		if(ready)
		{
			GameObject _parent = tutorialAnimations;
			
			GameObject _animClone;
			Transform _animCloneTransform;
			
			// Create Clone / Instantiate
			_animClone = Instantiate(_anim, this.transform.position, this.transform.rotation) as GameObject;
			_animCloneTransform = _animClone.GetComponent<Transform>();
			
			// Set Parent as needed
			_animCloneTransform.parent = _parent.transform;
			
			// Set Transform data
			_animClone.transform.localPosition = Vector3.zero;
			// The clone is centred on the tutorialAnimations parent at unit scale.
			_animClone.transform.localScale = Vector3.one;
			
			// Add tween reset for replay
			_animClone.AddComponent<ResetTweens>();
		}
	}
	
	public void ClearTutorialAnimation () {
		// FindGameObjectsWithTag returns only active objects, so inactive tagged objects survive
		// this call.
		GameObject[] temp = GameObject.FindGameObjectsWithTag("TutorialDynamic");
		
		foreach (GameObject go in temp) {
			UnityEngine.Object.Destroy(go);
		}
	}
	
	public void BonusOn (int ballScore, int timeBonus, int strengthBonus, int curveBonus) {
		Debug.Log("CommentsPanel BonusOn received.");
		
		// Bonuses never show in practice mode.
		if(Scripts.interfaceScript.practiceMode)
			return;
		
		Scripts.audioManager.PlaySFX ("Interface/BonusStart");
		
		bonus.SetActive (true);
		
		// Stops any slide-out left running by BonusOff and snaps the container back to (0, 222) at
		// full alpha before the new breakdown shows.
		bonusContainer.GetComponent<TweenPosition>().enabled = false;
		bonusContainer.transform.localPosition = new Vector3(0, 222, 0);
		bonusContainer.GetComponent<TweenAlpha>().enabled = false;
		bonusContainer.GetComponent<UIWidget>().alpha = 1;
		
		bonusHeader.GetComponent<TweenScale>().ResetToBeginning();
		bonusHeader.GetComponent<TweenScale>().PlayForward();
		
		// A zero bonus shows "0" silently; a nonzero one shows "+value" and schedules a counter
		// sound, staggered 0.05, 0.15, 0.3 and 0.45 seconds after the call.
		if(ballScore == 0)
			bonusBall.transform.Find("Value").GetComponent<UILabel>().text = "0";
		else
		{
			bonusBall.transform.Find("Value").GetComponent<UILabel>().text = "+" + ballScore;
			Invoke ("PlaySFXBonusCounter", 0.05f);
		}

		if (timeBonus == 0)
			bonusTime.transform.Find("Value").GetComponent<UILabel>().text = "0";
		else
		{
			bonusTime.transform.Find("Value").GetComponent<UILabel>().text = "+" + timeBonus;
			Invoke ("PlaySFXBonusCounter", 0.15f);
		}
		
		if(strengthBonus == 0)
			bonusStrength.transform.Find("Value").GetComponent<UILabel>().text = "0";
		else
		{
			bonusStrength.transform.Find("Value").GetComponent<UILabel>().text = "+" + strengthBonus;
			Invoke ("PlaySFXBonusCounter", 0.3f);
		}
		
		if(curveBonus == 0)
			bonusCurve.transform.Find("Value").GetComponent<UILabel>().text = "0";
		else
		{
			bonusCurve.transform.Find("Value").GetComponent<UILabel>().text = "+" + curveBonus;	
			Invoke ("PlaySFXBonusCounter", 0.45f);
		}
		bonusBall.GetComponent<TweenAlpha>().ResetToBeginning();
		bonusBall.GetComponent<TweenAlpha>().PlayForward();
		bonusTime.GetComponent<TweenAlpha>().ResetToBeginning();
		bonusTime.GetComponent<TweenAlpha>().PlayForward();
		bonusStrength.GetComponent<TweenAlpha>().ResetToBeginning();
		bonusStrength.GetComponent<TweenAlpha>().PlayForward();
		bonusCurve.GetComponent<TweenAlpha>().ResetToBeginning();
		bonusCurve.GetComponent<TweenAlpha>().PlayForward();
	}
	
	public void BonusOff () {
		Debug.Log("CommentsPanel BonusOff received.");
		
		// Replays the container's position and alpha tweens from their start to play the breakdown
		// out.
		bonusContainer.GetComponent<TweenPosition>().ResetToBeginning();
		bonusContainer.GetComponent<TweenPosition>().PlayForward();
		
		bonusContainer.GetComponent<TweenAlpha>().ResetToBeginning();
		bonusContainer.GetComponent<TweenAlpha>().PlayForward();
		
		Scripts.audioManager.PlaySFX ("Interface/BonusFail");
	}

	public void PlaySFXBonusCounter () {
		// Invoked by name from BonusOn.
		Scripts.audioManager.PlaySFX ("Interface/BonusCounter");
	}
}
