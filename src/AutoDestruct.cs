/*
 * Destroys its GameObject after time seconds, or two seconds when time is zero.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour {
	public float time = 0;
	void Awake () {
	}
	void Start () {
		if (time == 0) time = 2f; 
		GameObject.Destroy(gameObject, time);
	}
}
