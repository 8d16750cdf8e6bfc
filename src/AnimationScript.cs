using UnityEngine;

public class AnimationScript : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame. While q is held the kick cross-fades in, and otherwise the idle clip
		// plays.
		if(Input.GetKey("q")){
			GetComponent<Animation>().CrossFade("SoccerPlayerKick_Animation");
		}
		else
			GetComponent<Animation>().Play("SoccerPlayerIdle2_Animation");
	}

}
