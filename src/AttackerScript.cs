using UnityEngine;

public class AttackerScript : MonoBehaviour
{

	//Our reference of gender
	private string gender;
	
	//Our reference to spawn location
	private GameObject startLocation;
	
	//Goals
	private GameObject goal;
	
	// Use this for initialization
	public void Initialize(string aGender, GameObject aDummy) {
		gender = aGender;
		startLocation = aDummy;
		goal = GameObject.Find("GoalNet");
		Debug.Log(goal);
		
		// Reset reads startLocation, so it must run after the fields above are set.
		Reset();
		
	}
	
	public void PlayAnimation(string anAnimation) {	
		// Clip names are gender + anAnimation, so every animation needs a copy for each gender
		// prefix.
		gameObject.GetComponent<Animation>().Play(gender + anAnimation);
	}
	
	public void PlayQueuedAnimation(string anAnimation) {
		gameObject.GetComponent<Animation>().PlayQueued(gender + anAnimation);
	}
	
	public float GetAnimationLength(string anAnimation) {
		return gameObject.GetComponent<Animation>()[gender + anAnimation].length;
	}
	
	// Resets the Shooter but doesn't destory it
	public void Reset() {
		// Teleport without moving
		gameObject.transform.position = startLocation.transform.position;
		
		//Get Goal Vector AND ignore height
		goal = GameObject.Find("GoalNet");
		Vector3 goalVec = goal.transform.position;
		// Flattening the goal to the shooter's height keeps the facing purely horizontal, so the
		// shooter never tilts.
		goalVec.y = gameObject.transform.position.y;
		
		//Create a direction vector from goal to shooter
		Vector3 goalDir = (gameObject.transform.position - goalVec).normalized;
		
		//Create a quaternion for the rotation to direct our shooter
		Quaternion newRotation = Quaternion.LookRotation(goalDir);
		
		//Apply Rotation
		gameObject.transform.rotation = newRotation;
		
		// Random.Range with int arguments excludes the maximum, so this picks 1, 2 or 3; the clip
		// named gender + "PlayerIdle" + that number must exist.
		gameObject.GetComponent<Animation>().Play(gender + "PlayerIdle" + Random.Range(1,4));
	}
	
	//Destroy Specific
	public void DestroySpecifics() {
		
	}
	
}
