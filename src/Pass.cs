/*
 * Runs the pass game mode. The attacker carries a target ring and runs toward the keeper; when the
 * ball reaches the ring, the attacker kicks it on. NextShotSpecific sets PRE_RUNNING, and the next
 * update works out the run time from the gap to the keeper. RUNNING then moves the attacker and
 * shifts the ring's tint as time drains, ending in a kick, a miss or a timeout. PRE_DONE hides the
 * ring and idles the attacker.
 */
using UnityEngine;

public class Pass : GameModeScript
{
	public enum PASS_STATE
	{
		NONE = 0,
		PRE_RUNNING = 1,
		RUNNING = 2,
		PRE_DONE = 3,
		DONE = 4
	}

	public GameObject target;
	private Material targetMaterial;
	private Color currentColor;
	private Color targetColor;
	private int materialCounter;
	private float materialTimer;
	private float distanceToKeeper;
	/// <summary>
	/// Half the diagonal of the target's render bounds; serves as the kick distance and as the
	/// width for the pass-line test.
	/// </summary>
	public float radius;
	public PASS_STATE state;
	private float maxTimer;
	private bool inOutRange;
	private float maxDistanceToMove = 25f;
	private float attackerSpeed = 4f;

	public override void InitializeSpecific()
	{
		Debug.Log("Pass(). GameModeScript -> InitializeSpecific.");
		
		// Load Dummies
		dummies = Loader.LoadGameObject("Shared", "Dummies/PassDummies" + set + "_Prefab");
		
		// Place Camera
		currentCameraScript.state = CameraScript.States.MIMIC;
		currentCameraScript.mimic.target = dummies.transform.Search("CameraDummy").gameObject;
		currentCameraScript.mimic.lookAt = null;
		
		// Load the target
		target = Loader.LoadGameObject("Shared", "Targets/PassTarget_Prefab");
		target.SetActive(false);
		targetMaterial = target.GetComponent<Renderer>().material;
		radius = target.GetComponent<Renderer>().bounds.extents.magnitude;
	}
	
	public override void UpdateSpecific()
	{
		switch(state)
		{
		case PASS_STATE.NONE:
			break;
			
		case PASS_STATE.PRE_RUNNING:
			// A 21-unit gap with radius 1 gives (21 - 2) / 4 = 4.75 seconds, which also becomes
			// the shot time.
			distanceToKeeper = Vector3.Distance(PlayerManager.attacker.transform.position, PlayerManager.keeper.transform.position);
			maxDistanceToMove = distanceToKeeper - (radius + 1f);
			timer = maxDistanceToMove / attackerSpeed;
			maxTimer = timer;
			GameData.gameMode.timePerShot = maxTimer;
			
			PlayerManager.attackerScript.PlayAnimation("AttackerRun");
			
			// Zeroing the counter forces UpdateTargetColor to accept band 1 and restart its fade;
			// the tint is set red directly so the run starts without fading.
			materialCounter = 0;
			UpdateTargetColor(1, 1f);
			targetMaterial.SetColor("_TintColor", new Color(1f, 0f, 0f, 0.18f));
			
			state = PASS_STATE.RUNNING;
			break;
			
		case PASS_STATE.RUNNING:
			if(GameModeFunctions.currentBall == null)
			{
				state = PASS_STATE.PRE_DONE;
				break;
			}
			
			Transform attackerTransform = PlayerManager.attacker.transform;
			Debug.DrawRay(attackerTransform.position + attackerTransform.forward * 50f, -attackerTransform.forward * 100f, Color.cyan, 0f, true);
			
			// Distance from the ball to the running line of the attacker
			Vector3 lineStart = attackerTransform.position + attackerTransform.forward * 50f;
			Vector3 lineEnd = attackerTransform.position - attackerTransform.forward * 50f;
			// The run is a 100-unit segment centred on the attacker, and the ball is flattened to
			// its height so only horizontal distance counts.
			Vector3 ballPosition = GameModeFunctions.currentBallScript.transform.position;
			ballPosition.y = attackerTransform.position.y;
			Vector3 closestPoint = ClosestPointOnLine(lineStart, lineEnd, ballPosition);
			Vector3 toLine = closestPoint - ballPosition;
			Debug.DrawRay(ballPosition, toLine, Color.green, 0f, true);
			
			float distanceToLine = toLine.magnitude;
			if(distanceToLine <= radius)
			{
				inOutRange = true;
			}
			
			// inOutRange latches once the ball passes within one radius of the run line; drifting
			// beyond four radii afterwards ends the shot, as a miss if the ball has no result yet.
			if(inOutRange && distanceToLine > radius * 4f)
			{
				Debug.Log("WEVE PASSED THE CHANCE OF GETTING IT RIGHT");
				if(GameModeFunctions.currentBallScript.result == 0)
				{
					GameModeFunctions.currentBallScript.BallMiss();
				}
				state = PASS_STATE.PRE_DONE;
				break;
			}
			
			// The countdown only advances when practice is set; otherwise the run ends by a kick,
			// the four-radius test or a missing ball.
			if(GameData.gameMode.practice)
			{
				timer -= Time.deltaTime;
			}
			
			// Move the attacker
			attackerTransform.position += attackerTransform.forward * -4f * Time.deltaTime;
			
			// The ring sits 2 units along the attacker's backward axis, the direction it runs at 4
			// units per second.
			if(Vector3.Distance(GameModeFunctions.currentBallScript.transform.position, target.transform.position) < radius)
			{
				ShootBall();
			}
			
			// Update the target color
			float percentage = Mathf.Max(0.1f, timer / maxTimer);
			// The time fraction, floored at 0.1, picks a band: 0.66 and up is 1, 0.33 and up is 2,
			// below is 3; with 2 of 4.75 seconds left it is 0.42, band 2.
			int colorCounter = 0;
			if(percentage >= 0.66f)
				colorCounter = 1;
			else if(percentage >= 0.33f)
				colorCounter = 2;
			else
				colorCounter = 3;
			UpdateTargetColor(colorCounter, percentage);
			
			// The fade runs over a third of the run from each band change; because each frame
			// lerps from the current tint, the colour closes in faster than linearly.
			materialTimer -= Time.deltaTime;
			float lerpFactor = Mathf.Max(0f, 1f - materialTimer / (maxTimer / 3f));
			currentColor = targetMaterial.GetColor("_TintColor");
			targetMaterial.SetColor("_TintColor", Color.Lerp(currentColor, targetColor, lerpFactor));
			
			if(timer < 0f)
			{
				// If ShootBall set DONE this same frame no miss is recorded, yet the state still
				// drops to PRE_DONE.
				if(state != PASS_STATE.DONE && GameModeFunctions.currentBallScript.result == 0)
				{
					GameModeFunctions.currentBallScript.BallMiss();
				}
				state = PASS_STATE.PRE_DONE;
			}
			break;
			
		case PASS_STATE.PRE_DONE:
			DisableTarget();
			PlayerManager.attackerScript.PlayAnimation("PlayerIdle1");
			state = PASS_STATE.DONE;
			break;
			
		case PASS_STATE.DONE:
			break;
		}
	}
	
	/// <summary>
	/// Clamps the projection to the segment: for vA (0,0,0), vB (10,0,0) and point (4,0,3) it is 4,
	/// giving (4,0,0); a negative projection returns vA.
	/// </summary>
	private Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint)
	{
		Vector3 toPoint = vPoint - vA;
		Vector3 direction = (vB - vA).normalized;
		
		float lineLength = Vector3.Distance(vA, vB);
		float projection = Vector3.Dot(direction, toPoint);
		
		if(projection <= 0f)
			return vA;
		
		if(projection >= lineLength)
			return vB;
		
		return vA + direction * projection;
	}
	
	/// <summary>
	/// Acts only on a band change, restarting the fade and picking red, blue or pale yellow by the
	/// same thresholds.
	/// </summary>
	private void UpdateTargetColor(int aCounter, float aPerc)
	{
		if(materialCounter == aCounter)
			return;
		
		materialCounter = aCounter;
		materialTimer = maxTimer / 3f;
		
		if(aPerc >= 0.66f)
			targetColor = new Color(1f, 0f, 0f, 0.18f);
		else if(aPerc >= 0.33f)
			targetColor = new Color(0f, 0f, 1f, 0.18f);
		else
			targetColor = new Color(1f, 0.9f, 0.3f, 0.18f);
	}
	
	private void ShootBall()
	{
		PlayerManager.attackerScript.PlayAnimation("AttackerKickRight");
		PlayerManager.attackerScript.PlayQueuedAnimation("PlayerIdle1");
		
		DisableTarget();
		
		// Place the ball in front of the attacker
		Vector3 ballOffset = -PlayerManager.attacker.transform.forward * 0.7f;
		ballOffset.y += 0.3f;
		GameModeFunctions.currentBall.transform.position = PlayerManager.attacker.transform.position + ballOffset;
		
		Vector3 straightForce = -PlayerManager.attacker.transform.forward * 60f;
		// Unity's integer Random.Range excludes its maximum, so the kick tilts 2 to 4 degrees in
		// pitch and -5 to 4 in yaw; straightForce is only logged.
		Vector3 randomForce = Quaternion.Euler(Random.Range(2, 5), Random.Range(-5, 5), 0f) * -PlayerManager.attacker.transform.forward * 60f;
		Debug.Log(straightForce + " - " + randomForce);
		
		Rigidbody ballBody = GameModeFunctions.currentBallScript.GetComponent<Rigidbody>();
		// Clearing velocity and effectForce keeps earlier motion out of the kick.
		ballBody.velocity = Vector3.zero;
		GameModeFunctions.currentBallScript.effectForce = Vector3.zero;
		ballBody.AddForce(randomForce, ForceMode.VelocityChange);
		GameModeFunctions.currentBallScript.triggerObject = target;
		
		// Setting DONE skips PRE_DONE, since the ring is already hidden and idle is queued after
		// the kick.
		state = PASS_STATE.DONE;
	}
	
	private Vector3 CalculateVelocity()
	{
		GameObject goalProxy = GameObject.Find("GoalProxy");
		BoxCollider goalCollider = goalProxy.GetComponent<BoxCollider>();
		Vector3 halfSize = goalCollider.size * 0.5f;
		
		float x = Random.Range(-(int)halfSize.x, (int)halfSize.x);
		float y = Random.Range(0f, halfSize.y);
		float z = 0f;
		
		Vector3 goalPoint = new Vector3(x, y, z);
		Debug.Log(goalPoint);
		goalPoint = goalProxy.transform.TransformPoint(goalPoint);
		Debug.Log(goalPoint);
		
		GameModeFunctions.currentBall.transform.position = PlayerManager.attacker.transform.position;
		GameModeFunctions.currentBall.transform.LookAt(PlayerManager.attacker.transform.position + PlayerManager.attacker.transform.forward, Vector3.up);
		
		Vector3 direction = (goalPoint - PlayerManager.attacker.transform.position).normalized;
		Vector3 velocity = direction * 75f;
		Debug.Log(velocity);
		
		return velocity;
	}
	
	private void EnableTarget()
	{
		target.SetActive(true);
		target.GetComponent<TweenRotation>().PlayForward();
		// Parenting keeps the ring moving with the attacker during the run.
		target.transform.parent = PlayerManager.attacker.transform;
		target.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
		target.transform.localPosition = new Vector3(0f, 0.1f, -2f);
	}
	
	private void DisableTarget()
	{
		if(target != null)
		{
			target.SetActive(false);
		}
	}
	
	public override void StartGame()
	{
		PlayerManager.keeperScript.Reset();
		PlayerManager.keeper.GetComponentInChildren<BoxCollider>().enabled = false;
		
		PlayerManager.attackerScript.Reset();
		
		Scripts.interfaceScript.StartRound();
		
		GameData.gameMode.NextShot();
	}
	
	public override void EndGame()
	{
		Scripts.interfaceScript.EndRound();
	}
	
	public override void RetryGame()
	{
		PlayerManager.keeperScript.Reset();
		PlayerManager.attackerScript.Reset();
	}
	
	public override void QuitGame()
	{
		Object.Destroy(dummies);
		Object.Destroy(target);
		
		PlayerManager.DestroyKeeper();
		PlayerManager.DestroyAttacker();
	}
	
	public override void NextShotSpecific()
	{
		target.SetActive(true);
		inOutRange = false;
		
		// Re-set the keeper!
		PlayerManager.keeperScript.Reset();
		
		// Activate the keeper!
		PlayerManager.keeperScript.ActivateKeeper();
		
		// Activate the ball
		GameModeFunctions.currentBallScript.ActivateBall();
		
		PlayerManager.attackerScript.Reset();
		
		EnableTarget();
		
		// The next UpdateSpecific computes the run time once keeper, ball and attacker are reset.
		state = PASS_STATE.PRE_RUNNING;
	}
}
