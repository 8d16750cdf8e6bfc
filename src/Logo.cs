/*
 * Replays every active UITweener on this object and its children from the start at Start and plays
 * two sound effects once.
 */
using UnityEngine;

public class Logo : MonoBehaviour {


	void Start () {
		
		if(gameObject.activeSelf){

			UITweener[] tweens = transform.GetComponentsInChildren<UITweener>();

			foreach(UITweener tw in tweens){
				tw.ResetToBeginning();
				tw.PlayForward();
			}

			Scripts.audioManager.PlaySFX("Effects/BallKick1");
			Scripts.audioManager.PlaySFX("Interface/BoostWindBlow");
			
		}
		
	}

	void Update () {

	}
}
