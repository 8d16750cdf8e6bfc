/*
 * Replays every UITweener on this object and its children from the start. TweenDone schedules that
 * replay one second later, so calling it when a tween ends loops the animation.
 */
using UnityEngine;

public class ResetTweens : MonoBehaviour
{

	void Start()
	{
	}
	
	public void TweenDone()
	{
		Invoke("PlayTweensInChildren", 1f);
	}
	
	public void PlayTweensInChildren()
	{
		UITweener[] componentsInChildren = transform.GetComponentsInChildren<UITweener>();
		UITweener[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			UITweener uITweener = array[i];
			uITweener.ResetToBeginning();
			uITweener.PlayForward();
		}
	}
}
