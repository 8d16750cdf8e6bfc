/*
 * Drives one kicked ball from the swipe that aims it to a scored result. Initialize sets up
 * physics, scene references and per-ball multipliers, and ActivateBall arms it. Update then runs a
 * state machine: it captures a swipe (or counts down an AI replay of stored shot data), plays a
 * timed kick animation, calls ShootBall, and then calls CheckResult every frame, while FixedUpdate
 * applies a decaying curve force. ProcessData reduces the recorded screen points and timings into
 * BallData, which ShootBall and BuildForces turn into a launch velocity and a sideways force; a
 * human shot is written back to the player's stored data so it can be replayed. The physics
 * callbacks only record what the ball touched after the kick, and CheckResult turns that into a
 * per-mode result, reports the score and lets lifeTime run out before Destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class BallScript : MonoBehaviour
{
	#region VARIABLES

	#region PRIVATE

	/// <summary>
	/// Raycasts in UpdateShootInput only see colliders on layer 8, so the UI check ignores every
	/// other layer.
	/// </summary>
	private LayerMask layerMask = 1 << 8;

	#endregion

	#region PUBLIC

	/// <summary>
	/// Radius in screen pixels around the ball's screen position within which a press may start a
	/// swipe. Update rescales it every frame as 65 × Screen.width / 960, so a 1920-pixel-wide
	/// screen gives 130.
	/// </summary>
	[SerializeField]

	public float clickRange = 65f;

	/// <summary>
	/// Challenge multipliers read in Initialize. BuildForces scales sideways speed by xMulti, the
	/// height term by yMulti, and the forward speed bounds and the curve force by zMulti.
	/// </summary>
	public float xMulti = 1f;
	public float yMulti = 1f;
	public float zMulti = 1f;

	/// <summary>
	/// Initialize copies both flags from GameData, and ActivateBall forces them off for AI shots;
	/// debug gates all drawing in OnGUI.
	/// </summary>
	public bool showArrow = true;
	public bool debug = true;
	public bool calculateTrajectory = true;

	public Player player;
	/// <summary>
	/// Gates UpdateShootInput while in WAITING_SHOOT; it is cleared when a valid swipe is released
	/// and for AI balls.
	/// </summary>
	public bool allowInput = false;
	/// <summary>
	/// Set by ShootBall; until then the trigger and collision callbacks ignore contacts, and OnGUI
	/// draws the click circle.
	/// </summary>
	public bool shot = false;
	/// <summary>
	/// True from a press within clickRange until the button is released.
	/// </summary>
	public bool dragging = false;
	
	/// <summary>
	/// Set at the end of ProcessData; OnGUI draws the tipping point marker only once it is true.
	/// </summary>
	public bool isStoredData = false;
	public StoredPlayerData storedPlayerData;
	
	public bool showDebugAngles = false;

	// Ball States
	public State state = State.IDLE;

	//Result of the shot
	public Result result = Result.UNKNOWN;

	// Data for output
	public float averageTime = 0f;
	/// <summary>
	/// ProcessData sums the per-point intervals of the swipe, so totalTime is the time from the
	/// first to the last recorded point; for AI shots it comes from stored data. In BuildForces a
	/// shorter time gives more forward speed.
	/// </summary>
	public float totalTime = 0f;
	public float totalDistance = 0f;

	/// <summary>
	/// AI replay timers counted down in UpdateShootInputAI: the shot starts when AITimeUntilShot
	/// reaches zero, and one boost is spent every AITimePerBoost seconds before that.
	/// </summary>
	public float AITimeUntilShot = 0f;
	public float AITimeUntilBoost = 0f;
	public float AITimePerBoost = 0f;

	//Takes scoring into account
	public Score score = null;

	// start position
	private Vector3 mousePosition = Vector3.zero;
	/// <summary>
	/// Last recorded swipe point, used as the reference for the 10-pixel step rule while dragging.
	/// </summary>
	private Vector3 previousMousePosition = Vector3.zero;
	/// <summary>
	/// Swipe points clamped to the screen. times[i] is the seconds since the point before it, with
	/// times[0] always 0, so both lists grow together and stay the same length.
	/// </summary>
	public List<Vector3> mousePositions = new List<Vector3>();
	public List<float> times = new List<float>();
	/// <summary>
	/// Boost names the AI will spend, taken from the front of the list.
	/// </summary>
	public List<string> AIBoosts = new List<string>();

	/// <summary>
	/// First and last swipe points and their difference; ShootBall later replaces deltaPosition
	/// with the start-to-tipping-point vector when the swipe has a valid curve.
	/// </summary>
	public Vector3 startPosition = Vector3.zero;
	public Vector3 endPosition = Vector3.zero;
	public Vector3 deltaPosition = Vector3.zero;

	/// <summary>
	/// force is the launch velocity, applied once in the ball's local space; effectForce is the
	/// world-space sideways force applied on each physics step after the kick.
	/// </summary>
	public Vector3 force = Vector3.zero;
	public Vector3 effectForce = Vector3.zero;

	public BallData data = null;

	public int xOffsetInPixels = 0;
	public int yOffsetInPixels = 0;

	/// <summary>
	/// Horizontal and vertical swipe offsets as fractions of the screen size. ShootBall recomputes
	/// yOffset from the swipe's vertical extent before BuildForces reads it.
	/// </summary>
	public float xOffset = 0f;
	public float yOffset = 0f;

	/// <summary>
	/// effectX is the signed curve angle in degrees, and its sign picks the side of the curve;
	/// curvePercentage is its size over 85 degrees, used for the curve score.
	/// </summary>
	public float angleBetween = 0f;
	public float effectX = 0f;
	public float curvePercentage = 0f;

	/// <summary>
	/// Seconds into the swipe at which the tipping point was reached, summed in ProcessData.
	/// </summary>
	public float effectDelay = 0f;

	/// <summary>
	/// The GoalNet object in the stadium; several modes count a ball as a miss once its z falls
	/// more than 1 unit below the net's z.
	/// </summary>
	public GameObject goal;
	/// <summary>
	/// The latest trigger and collider touched after the kick, plus the first contact point of the
	/// latest collision, which AirTarget and CrossBar scoring use.
	/// </summary>
	public GameObject triggerObject;
	public GameObject collisionObject;
	public Vector3 collisionContactPoint = Vector3.zero;

	private GameObject activeCamera;
	private GameObject interfaceCamera;

	private RaycastHit[] hitData;

	/// <summary>
	/// Rebuilt by ResetLists from the shared BallMultipliers table entry for the current ball.
	/// </summary>
	public BallMultipliers ballMultipliers = null;

	/// <summary>
	/// heightAsPercentage chooses the kick animation; strengthAsPercentage is launch speed divided
	/// by 67 and feeds the strength score.
	/// </summary>
	public float heightAsPercentage = 0f;
	public float strengthAsPercentage = 0f;


	// Time information
	private Vector3 sourcePosition;

	/// <summary>
	/// Time.deltaTime cached by Update for the handlers it calls.
	/// </summary>
	private float deltaTime = 0f;
	/// <summary>
	/// Seconds HoldForKick plays the kick animation before switching to SHOOT; Initialize sets
	/// 0.95.
	/// </summary>
	public float kickTimer = 0f;
	/// <summary>
	/// Seconds the ball may live. CheckResult counts it down to reach TIMEOUT, and Update counts it
	/// down after a result to trigger Destroy.
	/// </summary>
	public float lifeTime = 5f;

	//EFFECTS
	private GameObject hitEffect;
	private GameObject swipeEffect;
	/// <summary>
	/// Trail particle emission is turned on only after the button has been held for 0.1 seconds.
	/// </summary>
	private float swipeDelay;

	//Debugging
	public Texture2D textureCircle;

	/// <summary>
	/// Key into the shared BallMultipliers table. Initialize sets it from the profile before
	/// ResetLists uses it.
	/// </summary>
	public string currentBallAsString = String.Empty;

	//Record passing info
	public float maxHeight = 0f;

	/// <summary>
	/// 1 if the stored shot being replayed was a hit, otherwise 0; in one game setup it decides
	/// whether the keeper is overridden.
	/// </summary>
	private int hitBall = 0;
	#endregion

	#endregion

	#region METHODS

	/// <summary>
	/// Must run before ActivateBall. It finds scene objects by name, so "Stadium_Prefab" with a
	/// "GoalNet" child and "Interface" with a "Camera" child must exist.
	/// </summary>
	public void Initialize(string aGameMode, Player aPlayer)
	{
		player = aPlayer;
		debug = GameData.ballDebugLines;
		showArrow = GameData.ballArrow;

		// The body stays kinematic, holding the ball still, until ShootBall clears isKinematic.
		// Continuous dynamic detection makes a fast ball less likely to pass through thin
		// colliders between physics steps.
		SphereCollider collider = gameObject.AddComponent <SphereCollider>();
		collider.radius = 0.17f;
		Rigidbody rigidBody = gameObject.AddComponent<Rigidbody>();
		rigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		gameObject.GetComponent<Rigidbody>().drag = 0f;
		gameObject.GetComponent<Rigidbody>().angularDrag = 0f;
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
		gameObject.transform.Reset();
		gameObject.transform.position = new Vector3(0, 0.165f, 0); //Hardcoding this to ball marker
		gameObject.transform.Rotate(0, 180, 0);

		result = Result.UNKNOWN;

		//Get key GameObjects
		goal = GameObject.Find("Stadium_Prefab").transform.Search("GoalNet").gameObject;
		activeCamera = CameraManager.GetActiveCamera();
		GameObject interfaceGameObject = GameObject.Find("Interface");
		interfaceCamera = interfaceGameObject.transform.Find("Camera").gameObject;
		sourcePosition = GameData.gameMode.gameModeScript.dummies.transform.Find("PlayerDummy").transform.position;

		// The ball faces the camera's forward direction flattened onto the ground. The local z
		// force in ShootBall then goes away from the camera, and transform.right is the sideways
		// axis for the curve.
		Vector3 forward = activeCamera.transform.forward;
		forward.y = 0;
		forward.Normalize();
		gameObject.transform.LookAt(gameObject.transform.position + forward, Vector3.up);

		//Sets ball react position
		kickTimer = 0.95f;

		// Must be set before ResetLists, which uses it as the lookup key.
		currentBallAsString = player.userDetails.profile.misc.ball;

		ResetLists();

		// The game mode's challengeMultipliers must contain X, Y and Z entries.
		xMulti = GameData.gameMode.challengeMultipliers["X"].f;
		yMulti = GameData.gameMode.challengeMultipliers["Y"].f;
		zMulti = GameData.gameMode.challengeMultipliers["Z"].f;

		//Shoot effect
		swipeEffect = Loader.LoadGameObject("Shared", "Effects/MouseInputTrail_PS");
		// Places the swipe trail on the ball by mapping the ball's screen point from the game
		// camera into the interface camera's world space.
		Vector3 ballScreenPosition = activeCamera.GetComponent<Camera>().WorldToScreenPoint(gameObject.transform.position);
		swipeEffect.transform.position = interfaceCamera.GetComponent<Camera>().ScreenToWorldPoint(ballScreenPosition);

		//Debugging
		BuildDebugCircle();
	}

	/// <summary>
	/// Runs the shot state machine once per frame. SHOOT lasts a single frame because ShootBall
	/// switches to DONE, after which CheckResult runs every frame.
	/// </summary>
	void Update()
	{
		clickRange = 65f * (Screen.width / 960f); //We use the default ball prefab size to base the click detection off from

		// Once a result exists, lifeTime keeps counting down here until Destroy removes the ball
		// and advances to the next shot.
		if (result != Result.UNKNOWN)
		{
			lifeTime -= deltaTime;
			if (lifeTime <= 0)
			{
				Destroy();
			}
		}

		deltaTime = Time.deltaTime;

		switch (state)
		{
			case State.IDLE:
				break;

			case State.WAITING_SHOOT:
				// While allowInput is false, the ball stays in WAITING_SHOOT without reading the
				// mouse.
				if (allowInput)
				{
					UpdateShootInput();
				}
				break;

			case State.WAITING_SHOOT_AI:
				UpdateShootInputAI();
				break;

			case State.HOLD_SHOOT:
				HoldForKick();
				break;

			case State.SHOOT:
				ShootBall();
				break;

			case State.DONE:
				CheckResult();
				break;
		}
	}

	/// <summary>
	/// The curve force is applied on physics steps, so its 0.995 decay happens per fixed step
	/// rather than per rendered frame.
	/// </summary>
	void FixedUpdate()
	{
		switch(state)
		{
			case State.IDLE:
				break;

			case State.DONE:
				UpdateEffect();
				break;
		}
	}

	/// <summary>
	/// A press within clickRange starts a drag, upward moves are recorded while the button is held,
	/// and release either discards a too-short swipe or processes it and starts the kick.
	/// </summary>
	private void UpdateShootInput()
	{
		//Check to see if clicked on UI element
		Ray ray = interfaceCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
		// Casts from the interface camera through the mouse position, up to 350 units, against
		// layer 8 only.
		hitData = Physics.RaycastAll(ray, 350f, layerMask);
		if(!dragging && hitData.Length > 0)
		{
			//Disable kicking when clicking on anything but zones
			foreach(RaycastHit hit in hitData)
			{
				// Before a drag starts, a press over any UI collider on layer 8 whose name does
				// not contain "Zone" blocks kick input for this frame.
				if (!hit.collider.gameObject.name.Contains("Zone"))
				{
					return;
				}
			}
		}

		//Determine if we started drag within range (65x65) of ball marker
		Vector3 ballScreenPosition = activeCamera.GetComponent<Camera>().WorldToScreenPoint(gameObject.transform.position);
		float distance = Vector3.Distance(ballScreenPosition, Input.mousePosition);

		//Attach swipeEffect to mouse
		swipeEffect.transform.position = interfaceCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);

		//On click outside of clickRange, cancel mouse input
		if(Input.GetMouseButtonDown(0) && distance > clickRange)
		{
			Debug.Log("YOU CLICK IN RANGE OF THE BALL");
			return;
		}

		// Starting a drag resets the lists, BallData, score and multipliers, so every swipe is
		// measured fresh.
		if (!dragging && Input.GetMouseButtonDown(0))
		{
			dragging = true;
			swipeDelay = 0.1f;
			swipeEffect.transform.GetChild(0).gameObject.SetActive(true);
			swipeEffect.transform.GetChild(1).gameObject.SetActive(true);

			ResetLists();
			mousePosition = ClampPosition(Input.mousePosition);

			mousePositions.Add(mousePosition);
			times.Add(0f);

			// Baseline for the interval of the next recorded point.
			currentTime = Time.time;
			Scripts.audioManager.PlaySFX("Interface/ChargeKick");
		}
		else if (dragging && Input.GetMouseButton(0))
		{
			swipeDelay -= deltaTime;
			ParticleSystem.EmissionModule emission = swipeEffect.transform.GetChild(0).GetComponent<ParticleSystem>().emission;
			// Emission is switched on once, after the delay; the first child's state is used as
			// the check for all children.
			if (swipeDelay <= 0 && emission.enabled != true)
			{
				foreach(ParticleSystem pSystem in swipeEffect.GetComponentsInChildren<ParticleSystem>())
				{
					emission = pSystem.emission;
					emission.enabled = true;
				}
			}

			// The comparison is against the last recorded point, not last frame's mouse position,
			// so slow movement accumulates until it reaches 10 pixels.
			previousMousePosition = mousePositions[mousePositions.Count - 1];
			mousePosition = ClampPosition(Input.mousePosition);
			Vector3 delta = mousePosition - previousMousePosition;
			float magnitude = delta.magnitude;
			// Only upward moves of at least 10 pixels are recorded. From (400,200), a move to
			// (405,208) is 9.4 pixels and is skipped, while a move to (406,212) is 13.4 pixels and
			// is added. Downward or purely sideways movement adds nothing.
			if (mousePosition.y > previousMousePosition.y && magnitude >= 10f)
			{
				mousePositions.Add(mousePosition);
				times.Add(Time.time - currentTime);
				currentTime = Time.time;
			}
		}

		if (dragging && Input.GetMouseButtonUp(0))
		{
			//Kill and deactivate swipe effect
			foreach (ParticleSystem pSystem in swipeEffect.GetComponentsInChildren<ParticleSystem>())
			{
				pSystem.enableEmission = false;
			}

			swipeEffect.transform.GetChild(0).gameObject.SetActive(false);
			swipeEffect.transform.GetChild(1).gameObject.SetActive(false);
			Scripts.audioManager.PlaySFX("Interface/Select");

			// ProcessData needs at least two points for its deltas and speeds[0]. A shorter swipe
			// only ends the drag; allowInput stays true, so the player can swipe again.
			if (mousePositions.Count < 2)
			{
				Debug.LogWarning("BALL WARNING. Not enough data to process. Try again.");
				dragging = false;
				return;
			}

			allowInput = false;

			ProcessData();
			// The kick animation needs the launch height now; ShootBall works out the same yOffset.
			heightAsPercentage = Mathf.Min(1, Mathf.Max(0, data.mostUpVector.y - data.mostDownVector.y - clickRange * 1.5f) / 450) * ballMultipliers.heightMultiplier;

			GameData.gameMode.gameModeScript.timerActive = false;

			//Animate Player until hold
			state = State.HOLD_SHOOT;
		}
	}

	/// <summary>
	/// Counts down the replay. With AITimeUntilShot 6 and two boosts, AITimePerBoost is 2, so
	/// boosts fire at 2 and 4 seconds and the shot at 6. Once the state becomes HOLD_SHOOT this
	/// method stops running, so any boosts left are not spent.
	/// </summary>
	private void UpdateShootInputAI()
	{
		AITimeUntilShot -= Time.deltaTime;
		
		if (AITimeUntilShot <= 0)
		{
			//Perform shot
			state = State.HOLD_SHOOT;
		}

		if (AIBoosts.Count > 0)
		{
			AITimeUntilBoost -= Time.deltaTime;

			if (AITimeUntilBoost <= 0)
			{
				player.AddBoost(AIBoosts[0], GameData.euroVision);
				// In this mode, one unit of the boost is taken from the AI's inventory and the
				// opponent inventory display is refreshed.
				if (GameData.euroVision)
				{
					player.userDetails.inventory.SetItemQuantity(AIBoosts[0], -1, false);
					Scripts.interfaceScript.UpdateOpponentItemsToInventory(player.userDetails);
				}

				//AddBoost
				Scripts.interfaceScript.interfacePanelScript.UpdateOpponentBoost(AIBoosts[0]);
				Scripts.audioManager.PlaySFX("Interface/Boost" + AIBoosts[0], 1f);
				// Removing the spent boost makes the next one in the list the next to fire.
				AIBoosts.RemoveAt(0);

				AITimeUntilBoost = AITimePerBoost;
			}
		}
	}

	/// <summary>
	/// Picks the kick animation from heightAsPercentage: 0.35 or less gives mode 1, above 0.35 up
	/// to 0.55 gives mode 3, and above 0.55 gives mode 2. For example, a 500-pixel vertical extent
	/// with clickRange 65 gives (500 − 97.5) / 450 ≈ 0.89, which is mode 2. The animation call
	/// repeats every frame until kickTimer runs out.
	/// </summary>
	private void HoldForKick()
	{
		int mode = 1;
		if (heightAsPercentage > 0.35f && heightAsPercentage <= 0.55f)
		{
			mode = 3;
		}
		else if (heightAsPercentage > 0.55f)
		{
			mode = 2;
		}

		player.playerScript.KickAnimation(mode);

		kickTimer -= deltaTime;
		if (kickTimer <= 0)
		{
			state = State.SHOOT;
		}
	}

	/// <summary>
	/// Replaces the lists and the score, data and multiplier objects. The multipliers are read from
	/// the shared table entry for currentBallAsString; if that name is missing from the table, the
	/// dictionary lookup throws.
	/// </summary>
	void ResetLists()
	{
		mousePositions = new List<Vector3>();
		times = new List<float>();

		score = new Score();
		data = new BallData();
		ballMultipliers = new BallMultipliers();
		Dictionary<string, DicEntry> dicEntry = Data.Shared["BallMultipliers"].d[currentBallAsString].d;
		ballMultipliers.curveMultiplier = dicEntry["CurveMultiplier"].f;
		ballMultipliers.speedMultiplier = dicEntry["SpeedMultiplier"].f;
		ballMultipliers.heightMultiplier = dicEntry["HeightMultiplier"].f;
		ballMultipliers.maximumHeight = dicEntry["MaximumHeight"].f;
	}

	/// <summary>
	/// Keeps x and y inside the screen and leaves z unchanged.
	/// </summary>
	Vector3 ClampPosition(Vector3 aVector)
	{
		aVector.x = Mathf.Clamp(aVector.x, 0, Screen.width);
		aVector.y = Mathf.Clamp(aVector.y, 0, Screen.height);

		return aVector;
	}

	/// <summary>
	/// Converts pixels to screen fractions and drops z: (480,270) on a 960×540 screen gives
	/// (0.5,0.5).
	/// </summary>
	Vector3 PercentagePosition(Vector3 aVector)
	{
		return new Vector3(aVector.x / Screen.width, aVector.y / Screen.height);
	}

	Vector3 ClampAndPercentagePosition(Vector3 aVector)
	{
		return PercentagePosition(ClampPosition(aVector));
	}

	/// <summary>
	/// A human ball waits for a swipe. An AI ball loads the stored shot, builds its forces at once
	/// and waits on the replay timers instead.
	/// </summary>
	public void ActivateBall()
	{
		allowInput = true;
		state = State.WAITING_SHOOT;

		if (player.isAI)
		{
			xOffset = player.storedPlayerData.xOffset;
			yOffset = player.storedPlayerData.yOffset;
			effectX = player.storedPlayerData.effect;
			totalTime = player.storedPlayerData.shotTime;
			hitBall = player.storedPlayerData.hit;
			if (hitBall == 1)
			{
				Debug.Log("<color=magenta>[BallScript] ActivateBall(). This shot was originally a HIT!</color>");
			}
			else
			{
				Debug.Log("<color=magenta>[BallScript] ActivateBall(). This shot was originally a MISS!</color>");
			}
			// Uses the same timePerShot-minus-timer expression that ShootBall uses for its time
			// score, so the replay starts at the same point on the shot clock as the stored shot.
			AITimeUntilShot = GameData.gameMode.timePerShot - player.storedPlayerData.totalTime;
			AIBoosts = GetAIBoosts(player.storedPlayerData.hit);
			// Adding one spreads the boosts evenly before the shot rather than placing the last
			// one on it.
			AITimePerBoost = AITimeUntilShot / (AIBoosts.Count + 1);
			AITimeUntilBoost = AITimePerBoost;
			
			// Forces are built here from the stored offsets; ShootBall skips its own computation
			// for AI players and uses them unchanged.
			BuildForces();

			debug = false;
			showArrow = false;
			allowInput = false;
			state = State.WAITING_SHOOT_AI;

			// A stored shot without offsets or time means there is no shot to replay, so the ball
			// goes straight to result checking and will end by timeout or collision.
			if (xOffset == 0 && yOffset == 0 && totalTime == 0)
			{
				state = State.DONE;
			}
		}
	}

	/// <summary>
	/// Returns a copy of the stored boosts unless the GameData flag checked here is set. When it is
	/// set, it draws a random set from the boosts the AI owns, with a chance that grows as balls
	/// are used up.
	/// </summary>
	private List<string> GetAIBoosts(int originalResult)
	{
		if (!GameData.euroVision)
		{
			return new List<string>(player.storedPlayerData.boosts);
		}
		else
		{
			List<string> activeBoosts = new List<string>();

			// An original miss against a main user at level 2 or lower gets no boosts.
			if (originalResult == 0 && SELLEREXUserManager.mainUser.profile.level <= 2)
			{
				return activeBoosts;
			}

			// Chance interpolates from baseChance toward totalChance across five balls. For
			// example, with 3 balls left, 2 have been played, giving 0.4; with baseChance 0.2 and
			// totalChance 0.6 the chance is 0.2 + 0.4 × 0.4 = 0.36.
			int ballsPlayed = 5 - player.playerData.ballsLeft;
			float currentPercentage = ballsPlayed / 5f;
			bool isKeeperGame = GameModeManager.currentGameMode.wall;

			List<string> boosts = new List<string> { "Bet", "PowerShot", "WetGloves", "SlowMotion", "WallMinus", "TargetMagnet" };
			if (!isKeeperGame)
			{
				boosts.Remove("WallMinus");
			}

			//Remove boosts that we don't have
			for (int i = boosts.Count - 1; i >= 0; i--)
			{
				string boost = boosts[i];
				if (player.userDetails.inventory.GetItemQuantity(boost) == 0)
				{
					boosts.Remove(boost);
				}
			}

			Debug.Log("<color=red>RANDOM BOOST CALCULATION!</color>");

			float randomPercentage = GenericFunctions.RandomPercentage();
			float percentage = player.userDetails.inventory.baseChance + (player.userDetails.inventory.totalChance - player.userDetails.inventory.baseChance) * currentPercentage;

			int amount = 0;
			// A roll at or below a third of the chance gives two boosts, and a roll at or below
			// the full chance gives one. With 0.36, a roll of 0.1 gives 2, 0.3 gives 1 and 0.5
			// gives 0.
			if (randomPercentage <= percentage * 0.33f)
			{
				amount = 2;
			}
			else if (randomPercentage <= percentage)
			{
				amount = 1;
			}
			Debug.Log("AI - Amount of boosts was: " + amount + ". Random percentage was: " + randomPercentage + ". Reference percentage was: " + percentage);

			//If we are on our last ball or less and we are behind, we get another one
			if (player.playerData.ballsLeft <= 1)
			{
				bool doingWell = SELLEREXUserManager.AmIAhead(player, GameModeManager.currentGameMode.players[0]);
				if (!doingWell)
				{
					Debug.Log("Less than 2 balles left and I am behind! Adding another boost!!");
					amount++;
				}
			}

			//add in some randomness for the amount of boosts we get

			for (int i = 0; i < amount; i++)
			{
				if (boosts.Count == 0)
				{
					break;
				}

				string activeBoost = boosts[UnityEngine.Random.Range(0, boosts.Count)];
				Debug.Log("RandomBoost: " + activeBoost + " added!");
				activeBoosts.Add(activeBoost);

				boosts.Remove(activeBoost);

				if (activeBoost == "PowerShot")
				{
					boosts.Remove("WetGloves");
				}
				if (activeBoost == "WetGloves")
				{
					boosts.Remove("PowerShot");
				}
			}

			return activeBoosts;
		}
	}

	/// <summary>
	/// Stops input and gives the ball 1.5 seconds before Update's countdown calls Destroy.
	/// </summary>
	public void DeactivateBall()
	{
		allowInput = false;
		lifeTime = 1.5f;
	}
	
	//Time related
	private float currentTime;

	/// <summary>
	/// Reduces the swipe into BallData; it needs at least two points. The steps depend on each
	/// other: directions feed the angles, the angles pick the tipping point, and the tipping point
	/// bounds effectDelay. Offsets are stored last, in screen fractions.
	/// </summary>
	public void ProcessData()
	{
		startPosition = mousePositions[0];
		endPosition = mousePositions[mousePositions.Count - 1];
		deltaPosition = endPosition - startPosition;
		
		//Time
		totalTime = 0f;
		averageTime = 0f;
		foreach (float time in times)
		{
			totalTime += time;
		}
		averageTime = totalTime / times.Count;

		int count = mousePositions.Count;

		float deltaFloat = 0f;
		Vector3 delta = Vector3.zero;

		//DELTAS
		data.averageDelta = Vector3.zero;

		// Each segment vector is from one point to the next; the averages here divide by the point
		// count.
		for (int index = 1; index < count; index++)
		{
			//current - previous
			delta = mousePositions[index] - mousePositions[index - 1];
			data.mouseDeltas.Add(delta);
			data.averageDelta += delta;
		}

		data.averageDelta = data.averageDelta / count;

		//DIRECTIONS
		data.averageDirection = Vector3.zero;

		for (int index = 1; index < count; index++)
		{
			//current - previous
			delta = (mousePositions[index] - mousePositions[index - 1]).normalized;
			// Each unit direction is rounded to one decimal, so (0.447, 0.894) becomes (0.4, 0.9).
			Vector3 rounded = new Vector3((float)Math.Round(delta.x, 1), (float)Math.Round(delta.y, 1), 0);
			data.directions.Add(rounded);
			data.averageDirection += rounded;
		}

		data.averageDirection = data.averageDirection / count;
		data.averageDirectionUntilCurve = data.averageDirectionUntilCurve / data.tippingPointIndex;
		data.tippingPoint = mousePositions[data.tippingPointIndex];

		//ANGLES
		Vector3 straightUpDelta = (endPosition - startPosition).normalized;
		data.averageAngle = 0f;

		for (int index = 0; index < data.directions.Count; index++)
		{
			deltaFloat = Vector3.Angle(data.directions[index], straightUpDelta);
			data.angles.Add(deltaFloat);
			data.averageAngle += deltaFloat;
		}

		data.averageAngle = data.averageAngle / data.angles.Count;

		for (int index = 1; index < data.angles.Count; index++)
		{
			deltaFloat = data.angles[index] - data.angles[index - 1];
			data.deltaAngles.Add(deltaFloat);
		}

		//Determine Tipping Angle
		float minFloat = Mathf.Min(data.angles.ToArray());
		data.tippingPointIndex = data.angles.IndexOf(minFloat);
		data.tippingPoint = mousePositions[data.tippingPointIndex];

		//DISTANCES
		data.averageDistance = 0f;

		for (int index = 1; index < count; index++)
		{
			deltaFloat = (mousePositions[index] - mousePositions[index - 1]).magnitude;
			data.distances.Add(deltaFloat);
			data.averageDistance += deltaFloat;
			totalDistance += deltaFloat;
		}

		data.averageDistance = data.averageDistance / count;

		//SPEED
		data.averageSpeed = 0f;

		for (int index = 1; index < count; index++)
		{
			// Speed is pixels per second, using each segment's own interval from times.
			deltaFloat = (mousePositions[index] - mousePositions[index - 1]).magnitude / times[index];
			data.speeds.Add(deltaFloat);
			data.averageSpeed += deltaFloat;
		}

		data.averageSpeed = data.averageSpeed / count;

		//ACCELERATIONS
		data.averageAcceleration = 0f;
		// The first acceleration entry is the first speed itself, so the list matches speeds in
		// length.
		data.accelerations.Add(data.speeds[0]);
		for (int index = 1; index < data.speeds.Count; index++)
		{
			deltaFloat = data.speeds[index] - data.speeds[index - 1];
			data.accelerations.Add(deltaFloat);
			data.averageAcceleration += deltaFloat;
		}

		data.averageAcceleration = data.averageAcceleration / data.speeds.Count;

		//EXTRA
		if (data.averageAngle <= 7.5f)
		{
			data.tippingPointIndex = mousePositions.Count - 1;
			data.tippingPoint = endPosition;
		}

		// With times [0, 0.05, 0.04, 0.06] and tipping index 2, effectDelay is 0 + 0.05 = 0.05
		// seconds.
		effectDelay = 0;
		for (int i = 0; i < data.tippingPointIndex; i++)
		{
			effectDelay += times[i];
		}

		//EXTRA SME
		List<float> xValues = new List<float>();
		List<float> yValues = new List<float>();
		foreach (Vector3 aVector in mousePositions)
		{
			xValues.Add(aVector.x);
			yValues.Add(aVector.y);
		}
		// These extremes give the swipe's bounding points; mostUp minus mostDown is the vertical
		// extent that ShootBall turns into launch height.
		float mostLeft = Mathf.Min(xValues.ToArray());
		float mostRight = Mathf.Max(xValues.ToArray());
		float mostDown = Mathf.Min(yValues.ToArray());
		float mostUp = Mathf.Max(yValues.ToArray());

		data.mostLeftVector = mousePositions[xValues.IndexOf(mostLeft)];
		data.mostRightVector = mousePositions[xValues.IndexOf(mostRight)];
		data.mostUpVector = mousePositions[yValues.IndexOf(mostUp)];
		data.mostDownVector = mousePositions[yValues.IndexOf(mostDown)];

		data.directionUntilCurve = Vector3.zero;

		//Find startEnd angle tippingangle is too small and percentage angle
		Vector3 startEndDelta = (endPosition - startPosition).normalized;
		// startEndAngle is the tilt of the whole swipe from straight up. With averageAngle 20 and
		// startEndAngle 5, percentageAngle is 1 − 0.25 = 0.75, clamped to the range 0 to 1.
		data.startEndAngle = Vector3.Angle(startEndDelta, Vector3.up);
		data.deltaAngle = data.averageAngle - data.startEndAngle;
		data.percentageAngle = Mathf.Min(1, Mathf.Max(0, 1 - (data.startEndAngle / data.averageAngle)));

		//Delta values
		xOffsetInPixels = (int)deltaPosition.x;
		yOffsetInPixels = (int)deltaPosition.y;

		// A 192-pixel horizontal swipe on a 1920-pixel-wide screen gives an xOffset of 0.1.
		xOffset = deltaPosition.x / Screen.width;
		yOffset = deltaPosition.y / Screen.height;

		isStoredData = true;
	}

	/// <summary>
	/// For a human, recomputes the offsets and curve from BallData, builds the forces and stores
	/// them for replay. Both humans and AI then get bonus scores, launch, trail, keeper set-up and
	/// the BallKicked message.
	/// </summary>
	public void ShootBall()
	{
		GameData.gameMode.gameModeScript.timerActive = false;

		if (!player.isAI)
		{
			// The curve is invalid when the tipping point is the last point, as in straight
			// swipes.
			bool effectInvalid = data.tippingPoint == endPosition;

			if (!effectInvalid)
			{
				deltaPosition = data.tippingPoint - startPosition;
			}
			else
			{
				deltaPosition = endPosition - startPosition;
			}
			
			xOffset = deltaPosition.x / Screen.width;
			// Launch height comes from the vertical extent minus a dead zone of 1.5 × clickRange,
			// divided by 450 and capped at 1. For example, an extent of 300 with clickRange 65
			// gives (300 − 97.5) / 450 = 0.45.
			yOffset = data.mostUpVector.y - data.mostDownVector.y;
			yOffset = Mathf.Max(0, yOffset - clickRange * 1.5f);
			yOffset = Mathf.Min(1, yOffset / 450);

			//Calculate the angle between the straight-up forward ball and the curved direction forward ball
			effectX = 0;
			if (!effectInvalid)
			{
				Vector3 forward = (endPosition - startPosition).normalized;
				Vector3 curveForward = (data.tippingPoint - startPosition).normalized;
				angleBetween = Vector3.Angle(curveForward, forward);
				Debug.Log("-------------------------------------------------------------------------");
				Debug.Log("Angle differences: ");
				Debug.Log(data.averageAngle + " - " + angleBetween + " - " + data.averageAngle / angleBetween + " - " + angleBetween / data.averageAngle);
				// A curve angle of 1.5 times the average angle or more is replaced by the average.
				// For example, average 20 with angleBetween 35 gives a ratio of 1.75, so 20 is
				// used.
				if (angleBetween / data.averageAngle >= 1.5f)
				{
					angleBetween = data.averageAngle;
					Debug.Log("UPDATED ANGLEBETWEEN TO: " + data.averageAngle);
				}
				effectX = angleBetween;

				// The cross product of the tipping segment's direction with Vector3.forward is
				// perpendicular to it in the screen plane. Its dot product with the
				// tipping-point-to-end direction decides the sign of effectX.
				Vector3 normalDelta = (data.tippingPoint - endPosition).normalized;
				Vector3 directionCross = Vector3.Cross(data.directions[data.tippingPointIndex], Vector3.forward);

				float directionNormalDot = Vector3.Dot(directionCross, normalDelta);
				if (directionNormalDot < 0f)
				{
					effectX *= -1;
				}
			}

			BuildForces();

			//STORE PLAYER DATA
			player.storedPlayerData.xOffset = xOffset;
			player.storedPlayerData.yOffset = yOffset;
			player.storedPlayerData.effect = effectX;
			player.storedPlayerData.shotTime = totalTime;
			player.storedPlayerData.totalTime = GameData.gameMode.gameModeScript.timer;
			player.storedPlayerData.force = force;
			player.storedPlayerData.effectForce = effectForce;
		}
		else
		{
			//We are kicking via automatic AI and stored player data, so respect that
		}


		//Bonus Score
		string ballAsString = player.userDetails.profile.misc.ball;
		// The ball's unlock entry supplies a fixed bonus.
		score.ballScore = Data.Shared["Unlocks"].d[ballAsString].d["Bonus"].i;

		float maximumTime = 3f;
		float currentTime = GameData.gameMode.timePerShot - GameData.gameMode.gameModeScript.timer;

		// The time score drops linearly over 3 seconds: an elapsed time of 1.2 seconds gives (3 −
		// 1.2) / 3 × 10 = 6, and 3 seconds or more gives 0. SlowMotion sets it to 10.
		score.timeScore = (int)(Mathf.Max(0, maximumTime - currentTime) / maximumTime * 10);
		if (player.storedPlayerData.boosts.Contains("SlowMotion"))
		{
			score.timeScore = 10;
		}


		// A launch velocity of (6.7, 7, 28) has a magnitude of about 29.6, giving 0.44 and a
		// strength score of 4; PowerShot sets it to 10.
		score.strengthScore = (int)(strengthAsPercentage * 10);
		if (player.storedPlayerData.boosts.Contains("PowerShot"))
		{
			score.strengthScore = 10;
		}


		// The curve is capped at 85 degrees: an effectX of −42.5 gives 0.5 and a curve score of 5.
		float maximumEffect = 85f;
		float currentEffect = Mathf.Abs(effectX);
		currentEffect = Mathf.Min(maximumEffect, currentEffect);
		curvePercentage = currentEffect / maximumEffect;
		score.curveScore = (int)(curvePercentage * 10);

		score.bonusScore = score.ballScore + score.timeScore + score.strengthScore + score.curveScore;
		Scripts.interfaceScript._commentsPanel.GetComponent<CommentsPanel>().BonusOn(score.ballScore, score.timeScore, score.strengthScore, score.curveScore);


		//Commence shot with forces in tow
		gameObject.GetComponent<Rigidbody>().isKinematic = false;
		// The ball is lifted 0.1 units before launch. VelocityChange sets the speed directly,
		// without regard to mass.
		gameObject.transform.Translate(0, 0.1f, 0); //Before force
		gameObject.GetComponent<Rigidbody>().AddRelativeForce(force, ForceMode.VelocityChange);
		maxHeight = gameObject.transform.position.y;

		state = State.DONE;

		Scripts.audioManager.PlaySFX("Effects/BallKick" + Random.Range(1, 5));

		// Share of the maximum forward speed handed to the trail; the minimum of 25 gives about
		// 0.36.
		float percentage = force.z / (70 * zMulti);
		gameObject.AddComponent<DefaultTrail>().Initialize(this, percentage);

		shot = true;
		// With a keeper, the keeper starts thinking. An override is set for every AI replay when
		// the GameData flag is off; when the flag is on, it is set for originally missed shots
		// against low-level main users.
		if (GameData.gameMode.keeper)
		{
			PlayerManager.keeperScript.state = KeeperScript.State.PRE_THINK;

			if (!GameData.euroVision)
			{
				if (player.isAI)
				{
					PlayerManager.keeperScript.keeperOverride = true;
				}
			}
			else
			{
				if (hitBall == 0 && SELLEREXUserManager.mainUser.profile.level <= 2)
				{
					//AI Will miss
					PlayerManager.keeperScript.keeperOverride = true;
				}
			}
		}

		// Notifies other components on this GameObject; no receiver is required.
		gameObject.SendMessage("BallKicked", SendMessageOptions.DontRequireReceiver);

	}

	/// <summary>
	/// Pushes the ball sideways until a result exists, shrinking the force by 0.5% per physics
	/// step; after 100 steps it is about 0.61 of its start.
	/// </summary>
	public void UpdateEffect()
	{
		if(result == Result.UNKNOWN)
		{
			gameObject.GetComponent<Rigidbody>().AddForce(effectForce, ForceMode.Force);

			effectForce = effectForce * 0.995f;
		}
	}

	/// <summary>
	/// Builds the launch velocity from the offsets and the multipliers. With xOffset 0.1, yOffset
	/// 0.5, totalTime 0.1 and all multipliers 1 with maximumHeight 5, force is about (6.7, 7.0,
	/// 28).
	/// </summary>
	private void BuildForces()
	{
		force = Vector3.zero;

		force.x = (xOffset * xMulti) * 67; //Left - Right Velocity
		// Using v = √(2gh), this is the upward speed that reaches the apex height maximumHeight ×
		// yMulti × yOffset × heightMultiplier under gravity alone; with g 9.81 and h 2.5 it is
		// about 7.0.
		force.y = Mathf.Sqrt(2 * Physics.gravity.magnitude * (ballMultipliers.maximumHeight * yMulti * (yOffset * ballMultipliers.heightMultiplier))); //Up Velocity

		// Forward speed falls as swipe time grows: 0.5 − 0.1 = 0.4 gives 70 × 0.4 = 28, while 0.5
		// − 0.3 = 0.2 gives 14, which the 25 floor lifts to 25.
		float speedMin = Mathf.Max(0, yOffset - totalTime * ballMultipliers.speedMultiplier);
		float startForce = 25f * zMulti;
		float totalForce = 70f * zMulti;

		force.z = Mathf.Max(startForce, totalForce * speedMin); //Forward Velocity

		strengthAsPercentage = force.magnitude / 67;
		heightAsPercentage = yOffset * ballMultipliers.heightMultiplier;
		// A positive effectX pushes along −right. The push grows with launch strength and with the
		// ball's curve multiplier.
		effectForce = gameObject.transform.right * (-effectX * ballMultipliers.curveMultiplier) * strengthAsPercentage; //Angle Times Left Right Direction Times Speed

		effectForce *= zMulti;

		//Editor debug override
		if(Application.isEditor && Input.GetKey(KeyCode.Q))
		{
			force = new Vector3(8.5f, 7.6f, 25f);
		}
	}

	/// <summary>
	/// A repeat call only sets DONE, because the result is already MISS. In Pass mode the keeper
	/// catch adds no entry to the results list.
	/// </summary>
	public void BallCaught()
	{
		state = State.DONE;
		if (result == Result.MISS)
		{
			return;
		}
		result = Result.MISS;
		lifeTime = 1;

		DeactivateBall();

		if (GameData.gameMode.gameModeAsString != "Pass")
		{
			GameData.gameMode.currentPlayer.playerData.results.Add(0);
		}
		player.storedPlayerData.keeperCaught = 1;
		player.playerScript.ResultAnimation(result.ToString());
		Scripts.interfaceScript.Caught();
	}

	public void BallMiss()
	{
		state = State.DONE;
		if (result == Result.MISS)
		{
			return;
		}
		result = Result.MISS;
		lifeTime = 1;

		DeactivateBall();
		GameData.gameMode.currentPlayer.playerData.results.Add(0);

		player.playerScript.ResultAnimation(result.ToString());
	}

	//Missle Effect
	private void EnableHitEffect()
	{
		Debug.Log("ENABLE HIT EFFECT");
		foreach (ParticleSystem pSystem in hitEffect.GetComponentsInChildren<ParticleSystem>())
		{
			pSystem.enableEmission = true;
		}
	}

	/// <summary>
	/// Decides the result each frame after the kick from the recorded trigger and collision objects
	/// using per-mode rules. A result ends with TIMEOUT if lifeTime runs out first. It then plays
	/// effects and sound, reports the score and hands back to the game mode once.
	/// </summary>
	private void CheckResult()
	{
		int hit = 0;
		int bonusPercentage = 0;

		//FreeKick Edit Hack 2D/3D
		if (GameData.gameMode.gameModeAsString == "FreeKick" && result == Result.MISS)
		{
			if (triggerObject != null)
			{
				if(triggerObject.name == "GoalProxy")
				{
					result = Result.HIT;
					score.targetScore = GameModeFunctions.GetGoalScore(gameObject.transform.position);
					score.totalScore = score.targetScore + score.bonusScore;
					Debug.Log("NEW SCORE! TARGET SCORE: " + score.targetScore + " - BONUS SCORE: " + score.bonusScore + " - TOTALSCORE: " + score.totalScore);
					Scripts.interfaceScript.Hit(score.totalScore, gameObject.transform.position); //Hit at this point is eff after any result reassignment
					hit = 1;

					//Build hit effect
					hitEffect = Loader.LoadGameObject("Shared", "Effects/FootBallHit_PS");
					hitEffect.transform.position = gameObject.transform.position;

					Destroy(hitEffect, 1.5f);

					if (!GameData.gameMode.practice)
					{
						if (player.isAI)
						{
							Scripts.audioManager.PlaySFX("Misc/AudienceCheer" + Random.Range(1, 4), 0.65f);
						}
						else
						{
							Scripts.audioManager.PlaySFX("Misc/AudienceCheer" + Random.Range(1, 4), 0.85f);
						}
					}

					lifeTime = 1;
					DeactivateBall();

					GameData.gameMode.currentPlayer.ResultShot(hit, score.totalScore, true);
					player.storedPlayerData.keeperCaught = 0;
					player.playerScript.ResultAnimation(result.ToString());
					
					//Player reaction code
					if (GameData.gameMode.keeper)
					{
						PlayerManager.keeperScript.PlayResultAnimation(result.ToString());
					}
				}
			}
		}

		// Once any result is set, later frames skip all checks, so only the first decision counts.
		if (result != Result.UNKNOWN)
		{
			return;
		}

		//FreeKick
		if (GameData.gameMode.gameModeAsString == "FreeKick")
		{
			if (triggerObject != null && triggerObject.name == "GoalProxy")
			{
				result = Result.HIT;
				score.targetScore = GameModeFunctions.GetGoalScore(gameObject.transform.position);
			}
			else
			{
				// A ball that goes behind the goal or touches anything that is not floor misses;
				// floor bounces keep it live. A hit on the keeper's pelvis marks the shot as
				// caught.
				if (gameObject.transform.position.z < goal.transform.position.z - 1f)
				{
					result = Result.MISS;
				}

				if (collisionObject != null)
				{
					if (!collisionObject.name.Contains("Floor"))
					{
						result = Result.MISS;
					}

					//Does it hit the keeper?
					if (collisionObject.name.Contains("SoccerPlayerPelvis"))
					{
						player.storedPlayerData.keeperCaught = 1;
					}
				}
			}
		}

		if (GameData.gameMode.gameModeAsString == "AirTarget")
		{
			// Touching a target that is not a pole scores from the first contact point; touching
			// anything else that is not floor, or going behind the goal, misses.
			if (collisionObject != null && collisionObject.name.Contains("Target") && !collisionObject.name.Contains("Pole")) //Is hitting a target!
			{
				result = Result.HIT;
				score.targetScore = GameModeFunctions.GetTargetScore(collisionContactPoint, collisionObject);
			}
			else
			{
				if (collisionObject != null)
				{
					if (!collisionObject.name.Contains("Floor")) //Did not hit Floor!
					{
						result = Result.MISS;
					}
				}

				if (gameObject.transform.position.z < goal.transform.position.z - 1f)
				{
					result = Result.MISS;
				}
			}
		}

		//LongBall
		if (GameData.gameMode.gameModeAsString == "LongBall")
		{
			// Inside a target trigger, within 5.25 units of its centre, is a hit; farther than
			// that, the result stays open. Without a target trigger, a non-floor collision or a
			// distance of more than 90 from the player dummy misses.
			if(triggerObject != null && triggerObject.name.Contains("Target"))
			{
				float distance = Vector3.Distance(gameObject.transform.position, triggerObject.transform.position);
				if (distance <= 5.25)
				{
					result = Result.HIT;
					score.targetScore = GameModeFunctions.GetTargetScore(gameObject.transform.position, triggerObject);
				}
			}
			else
			{
				if (collisionObject != null)
				{
					if (!collisionObject.name.Contains("Floor")) //Did not hit Floor!
					{
						result = Result.MISS;
					}
				}

				//Distance and Z Position
				if ((gameObject.transform.position - sourcePosition).magnitude > 90f)
				{
					result = Result.MISS;
				}
			}
		}


		//PASS
		if (GameData.gameMode.gameModeAsString == "Pass")
		{
			if (triggerObject != null)
			{
				if (triggerObject.name.Contains("Target"))
				{
					result = Result.HIT;
					
					// A timeAsPercentage of 0.5 gives 55; the target score is clamped to the range
					// 10 to 100.
					bonusPercentage = (int)(GameData.gameMode.gameModeScript.timeAsPercentage * 110);
					Debug.Log(bonusPercentage);

					score.targetScore = Mathf.Min(Mathf.Max(10, bonusPercentage), 100);

					Scripts.audioManager.PlaySFX("Interface/HitTargetRed", 0.3f);
				}
				else
				{
					if (collisionObject != null)
					{
						if (!collisionObject.name.Contains("Floor")) //Did not hit Floor!
						{
							result = Result.MISS;
						}
					}
				}
			}
			else
			{
				if (collisionObject != null)
				{
					if (!collisionObject.name.Contains("Floor")) //Did not hit Floor!
					{
						result = Result.MISS;
					}
				}
			}
		}

		//CrossBar
		if (GameData.gameMode.gameModeAsString == "CrossBar")
		{
			if (collisionObject != null && collisionObject.name.Contains("CrossBar")) //Hit the crossbar!
			{
				result = Result.HIT;

				//Get distances from center of bar, could be shorter if on different axis (X and Z)
				Vector3 barPosition = collisionObject.transform.position;
				barPosition.y = gameObject.transform.position.y;
				float distance = (barPosition - collisionContactPoint).magnitude;
				float percentage = Mathf.Max(0, Mathf.Min(1, (distance/3.5f)));

				score.targetScore = Mathf.Max(10, Mathf.Min(100, (int)(100f * percentage)));

				Scripts.audioManager.PlaySFX("Interface/HitTargetRed", 0.3f);
			}
			else
			{
				if (collisionObject != null && !collisionObject.name.Contains("Floor")) //Did not hit Floor!
				{
					result = Result.MISS;
				}
				else if (gameObject.transform.position.z < goal.transform.position.z - 1f)
				{
					result = Result.MISS;

					Debug.Log("BACK OFF GOAL");
				}
			}
		}

		//Check lifetime after the checks since we want a quick result
		lifeTime -= deltaTime;

		// With no result before lifeTime runs out, the shot ends as TIMEOUT.
		if (lifeTime <= 0)
		{
			result = Result.TIMEOUT;
		}

		if (result != Result.UNKNOWN)
		{
			if (result == Result.HIT)
			{
				score.totalScore = score.targetScore + score.bonusScore;
				Debug.Log("TARGET SCORE: " + score.targetScore + " - BONUS SCORE: " + score.bonusScore + " - TOTALSCORE: " + score.totalScore);

				hit = 1;

				//Build hit effect
				hitEffect = Loader.LoadGameObject("Shared", "Effects/FootBallHit_PS");
				hitEffect.transform.position = gameObject.transform.position;

				Destroy(hitEffect, 1.5f);

				//Audience noise
				if (!GameData.gameMode.practice)
				{
					if (player.isAI)
					{
						Scripts.audioManager.PlaySFX("Misc/AudienceCheer" + Random.Range(1, 4), 0.65f);
					}
					else
					{
						Scripts.audioManager.PlaySFX("Misc/AudienceCheer" + Random.Range(1, 4), 0.85f);
					}
				}

				// An AI replay that repeats its original hit shows the stored score rather than
				// the freshly computed one.
				if (player.isAI)
				{
					if (hit == player.storedPlayerData.hit)
					{
						Scripts.interfaceScript.Hit(player.storedPlayerData.score, gameObject.transform.position);
					}
					else
					{
						Scripts.interfaceScript.Hit(score.totalScore, gameObject.transform.position);
					}
				}
				else
				{
					Scripts.interfaceScript.Hit(score.totalScore, gameObject.transform.position);
				}
			}
			else
			{
				if (!GameData.gameMode.practice)
				{
					Scripts.audioManager.PlaySFX("Misc/AudienceBoo" + Random.Range(1, 4), 0.7f);
				}
				Scripts.interfaceScript.Miss();
			}

			// Reporting happens once, because result is no longer UNKNOWN on later frames.
			lifeTime = 1;
			DeactivateBall();

			// An AI replay with the GameData flag off reports the stored hit and score when the
			// outcome matches the original.
			if (player.isAI && !GameData.euroVision)
			{
				if (hit == player.storedPlayerData.hit)
				{
					GameData.gameMode.currentPlayer.ResultShot(player.storedPlayerData.hit, player.storedPlayerData.score);
				}
				else
				{
					GameData.gameMode.currentPlayer.ResultShot(hit, score.totalScore);
				}
			}
			else
			{
				GameData.gameMode.currentPlayer.ResultShot(hit, score.totalScore);
			}

			player.playerScript.ResultAnimation(result.ToString());

			//Player reaction code
			if (GameData.gameMode.keeper)
			{
				PlayerManager.keeperScript.PlayResultAnimation(result.ToString());
			}

			// Lets any boost component on the ball react to the end of the shot; no receiver is
			// required.
			gameObject.SendMessage("DeactivateBoost", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Enter and stay both record the trigger, so triggerObject keeps naming a trigger the ball is
	/// still inside.
	/// </summary>
	void OnTriggerEnter(Collider aCollider)
	{
		if (!shot)
		{
			return;
		}

		triggerObject = aCollider.gameObject;
	}

	void OnTriggerStay(Collider aCollider)
	{
		if (!shot)
		{
			return;
		}

		triggerObject = aCollider.gameObject;
	}

	void OnCollisionEnter(Collision aCollision)
	{
		if (!shot)
		{
			return;
		}

		collisionObject = aCollision.collider.gameObject;
		// Only the first contact point of the latest collision is kept.
		collisionContactPoint = aCollision.contacts[0].point;

		//Collision SFX
		if (collisionObject.name.Contains("Floor"))
		{
			Scripts.audioManager.PlaySFX("Effects/HitGrass" + Random.Range(1, 5));
		}
		else if (collisionObject.name.Contains("GoalNet"))
		{
			Scripts.audioManager.PlaySFX("Effects/HitGoalNet" + Random.Range(1, 5));
		}
		else if (collisionObject.name.Contains("Bar"))
		{
			Scripts.audioManager.PlaySFX("Effects/HitGoalBar" + Random.Range(1, 5));
		}
		else if (collisionObject.name.Contains("Pole"))
		{
			Scripts.audioManager.PlaySFX("Effects/HitGoalPost" + Random.Range(1, 5));
		}
		else if (collisionObject.name.Contains("Target"))
		{
			Scripts.audioManager.PlaySFX("Effects/HitGoalBar" + Random.Range(1, 5));
		}
		else
		{
			Scripts.audioManager.PlaySFX("Effects/HitGeneric" + Random.Range(1, 5));
		}
	}

	void OnCollisionExit(Collision aCollision)
	{

	}

	/// <summary>
	/// The circle centre is at clickRange/2 plus the offset, with radius clickRange. With 65 the
	/// centre is 32 + 31 = 63 in the 128-pixel texture.
	/// </summary>
	void BuildDebugCircle()
	{
		int textureSize = 128;
		int spriteSize = (int)(clickRange/2);
		int offset = (textureSize - (int)clickRange) / 2;

		textureCircle = new Texture2D(textureSize, textureSize, TextureFormat.ARGB32, false);

		GUIHelper.DrawCircle(textureCircle, spriteSize + offset, spriteSize + offset, (int)clickRange, new Color(1, 0, 0, 1));

		textureCircle.Apply();
	}

	/// <summary>
	/// Debug overlay: the click circle before the kick, the swipe segments in alternating colours,
	/// the start-to-end line with its vertical and horizontal helper lines, the direction from the
	/// offsets, and the tipping point marker.
	/// </summary>
	void OnGUI()
	{
		//No click range circle when shot
		if (debug)
		{
			if (!shot)
			{
				int scale = 1;

				int scaledWidth = (int)(textureCircle.width * scale * 0.5f);
				int scaledHeight = (int)(textureCircle.height * scale * 0.5f);

				Vector3 ballScreenPosition = activeCamera.GetComponent<Camera>().WorldToScreenPoint(gameObject.transform.position);
				int xPosition = (int)ballScreenPosition.x - scaledWidth;
				// Converts bottom-left screen y to top-left GUI y.
				int yPosition = Screen.height - (int)ballScreenPosition.y - scaledHeight;

				GUI.DrawTexture(new Rect(xPosition, yPosition, textureCircle.width * scale, textureCircle.height * scale), textureCircle);
			}

			// Segments start from the second point; the labels show the angle change before each
			// one.
			for (int i = 1; i < mousePositions.Count - 1; i++)
			{
				if (i == mousePositions.Count - 1)
				{
					break;
				}

				Vector3 mousePosition = mousePositions[i];
				Vector3 mouseNextPosition = mousePositions[i + 1];

				Vector2 startPosition = new Vector2(mousePosition.x, Mathf.Abs(Screen.height - mousePosition.y));
				Vector2 endPosition = new Vector2(mouseNextPosition.x, Mathf.Abs(Screen.height - mouseNextPosition.y));

				if (i % 2 == 0)
				{
					GUIHelper.DrawLine(startPosition, endPosition, Color.red, 2);
				}
				else
				{
					GUIHelper.DrawLine(startPosition, endPosition, Color.black, 2);
				}

				if (showDebugAngles)
				{
					if (i < data.deltaAngles.Count)
					{
						GUI.TextField(new Rect(startPosition.x, startPosition.y, 64, 22), data.deltaAngles[i - 1].ToString());
					}
				}
			}

			if (mousePositions.Count > 1)
			{
				//Pull Vector
				Vector3 mousePosition = mousePositions[0];
				Vector3 mouseNextPosition = mousePositions[mousePositions.Count - 1];

				Vector2 startPosition = new Vector2(mousePosition.x, Mathf.Abs(Screen.height - mousePosition.y));
				Vector2 endPosition = new Vector2(mouseNextPosition.x, Mathf.Abs(Screen.height - mouseNextPosition.y));

				GUIHelper.DrawLine(startPosition, endPosition, Color.green, 2);

				//Up vector - magenta
				mousePosition = mousePositions[0];
				// The magenta pair is a vertical line from the start point to the end point's
				// height and a horizontal line of the same length.
				mouseNextPosition = mousePosition;
				mouseNextPosition.y = mousePositions[mousePositions.Count - 1].y;
				startPosition = new Vector2(mousePosition.x, Mathf.Abs(Screen.height - mousePosition.y));
				endPosition = new Vector2(mouseNextPosition.x, Mathf.Abs(Screen.height - mouseNextPosition.y));

				GUIHelper.DrawLine(startPosition, endPosition, Color.magenta, 2);

				//Hip vector - magenta
				float width = Mathf.Abs(startPosition.y - endPosition.y);
				startPosition = new Vector2(mousePosition.x, Mathf.Abs(Screen.height - mousePosition.y));
				endPosition = new Vector2(mousePosition.x + width, Mathf.Abs(Screen.height - mousePosition.y));

				GUIHelper.DrawLine(startPosition, endPosition, Color.magenta, 2);
			}

			//FORWARD
			if (force != Vector3.zero)
			{
				//Start Vector
				Vector3 mousePosition = mousePositions[0];
				float forwardHeight = 320;

				Vector3 power = Vector3.up;
				// The blue line points along (xOffset, yOffset), scaled to the start-to-end swipe
				// length.
				power = new Vector3(xOffset, yOffset, 0);
				power.Normalize();

				forwardHeight = (this.endPosition - this.startPosition).magnitude;
				Vector3 mouseNextPosition = mousePositions[0] + power * forwardHeight;
				Vector2 startPosition = new Vector2(mousePosition.x, Mathf.Abs(Screen.height - mousePosition.y));
				Vector2 endPosition = new Vector2(mouseNextPosition.x, Mathf.Abs(Screen.height - mouseNextPosition.y));

				GUIHelper.DrawLine(startPosition, endPosition, Color.blue, 2);
			}

			//Lock in
			if (isStoredData)
			{
				// Loads the marker texture on each GUI call and draws it at twice its size.
				Texture iconTexture = Loader.LoadTexture("Shared", "Misc/GUIHelperCircle");

				int scale = 2;
				int scaledWidth = (int)(iconTexture.width * scale * 0.5f);
				int scaledHeight = (int)(iconTexture.height * scale * 0.5f);

				int xPosition = (int)data.tippingPoint.x - scaledWidth;
				int yPosition = Screen.height - (int)data.tippingPoint.y - scaledHeight;

				GUI.DrawTexture(new Rect(xPosition, yPosition, iconTexture.width * scale, iconTexture.height * scale), iconTexture);
			}
		}
	}

	/// <summary>
	/// Object destruction happens at the end of the frame, so NextShot runs while the ball still
	/// exists.
	/// </summary>
	public void Destroy()
	{
		Debug.Log("BallScript : Destroy()");

		Destroy(swipeEffect);
		gameObject.SendMessage("DestroyBoost", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
		GameData.gameMode.NextShot();
	}

	/// <summary>
	/// Removes the ball and its trail the same way as Destroy but leaves the shot sequence where it
	/// is.
	/// </summary>
	public void DestroyWithoutNextShot()
	{
		Debug.Log("BallScript : DestroyWithoutNextShot()");

		Destroy(swipeEffect);
		gameObject.SendMessage("DestroyBoost", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
	#endregion

	#region CLASSES

	/// <summary>
	/// Per-shot score parts: bonusScore is the sum of the four sub-scores, and totalScore is
	/// targetScore plus bonusScore on a hit.
	/// </summary>
	[Serializable]
	public class Score
	{
		public int targetScore;
		public int bonusScore;
		public int totalScore;

		public int ballScore;
		public int timeScore;
		public int strengthScore;
		public int curveScore;
	}

	/// <summary>
	/// Swipe measurements filled in by ProcessData; list entries follow segment order, and
	/// tippingPointIndex indexes both mousePositions and the angle lists.
	/// </summary>
	[Serializable]
	public class BallData
	{
		public List<Vector3> mouseDeltas = new List<Vector3>();
		public Vector3 averageDelta = Vector3.zero;
		public List<Vector3> directions = new List<Vector3>();
		public Vector3 averageDirection = Vector3.zero;
		public Vector3 averageDirectionUntilCurve = Vector3.zero;
		public Vector3 tippingPoint = Vector3.zero;

		public int tippingPointIndex;

		public List<float> angles = new List<float>();
		public List<float> deltaAngles = new List<float>();
		public float averageAngle;
		public float startEndAngle;
		public float deltaAngle;
		public float percentageAngle;

		public List<float> distances = new List<float>();
		public float averageDistance;
		public List<float> speeds = new List<float>();
		public float averageSpeed;
		public List<float> accelerations = new List<float>();
		public float averageAcceleration;

		public Vector3 directionUntilCurve = Vector3.zero;

		public Vector3 mostLeftVector;
		public Vector3 mostRightVector;
		public Vector3 mostUpVector;
		public Vector3 mostDownVector;
	}

	/// <summary>
	/// Per-ball tuning loaded in ResetLists from the shared table.
	/// </summary>
	[Serializable]
	public class BallMultipliers
	{
		public float curveMultiplier = 1f;
		public float speedMultiplier = 1f;
		public float heightMultiplier = 1f;
		public float maximumHeight = 5f;
	}

	/// <summary>
	/// Update dispatches on these states, and FixedUpdate applies the curve only in DONE.
	/// </summary>
	public enum State
	{
		IDLE,
		WAITING_SHOOT,
		WAITING_SHOOT_AI,
		HOLD_SHOOT,
		SHOOT,
		WAITING_AFTERTOUCH,
		AFTERTOUCH,
		DONE
	}

	/// <summary>
	/// UNKNOWN keeps CheckResult evaluating; any other value ends the shot.
	/// </summary>
	public enum Result
	{
		UNKNOWN,
		MISS,
		HIT,
		TIMEOUT,
		CAUGHT
	}
	#endregion
}
