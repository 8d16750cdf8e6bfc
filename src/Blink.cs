/*
 * Makes this object's label, sprite or widget blink while the component is enabled, then disables
 * the component after the set number of cycles.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour {
	
	public bool deactivateWhenDone = false;
	
	public UIWidget widget;
	public UILabel label;
	public UISprite sprite;
	
	public float onTime = 0.5f;
	public float offTime = 0.75f;
	
	public int times = -1;
	
	void Awake() {
		widget = transform.GetComponent<UIWidget>();
		label = transform.GetComponent<UILabel>();
		sprite = transform.GetComponent<UISprite>();
	}
	
	private void OnEnable() {
		StartCoroutine("BlinkSequence");
	}
	
	private IEnumerator BlinkSequence() {
		// A non-positive count is overwritten with 999999, which makes the blinking effectively
		// endless.
		if (times <= 0) times = 999999;
		
		for (int i = 0; i < times; i++) {
			yield return new WaitForSeconds(onTime);
			// Alpha is changed only when there is no sprite; sprites and labels are toggled
			// through enabled instead.
			if (widget != null && sprite == null) widget.alpha = 0;
			if (label != null) label.enabled = false;
			if (sprite != null) sprite.enabled = false;
			yield return new WaitForSeconds(offTime);
			if (widget != null && sprite == null) widget.alpha = 1;
			if (label != null) label.enabled = true;
			if (sprite != null) sprite.enabled = true;
		}
		
		// Disabling the component triggers OnDisable, which sets the final visibility.
		this.enabled = false;
	}
	
	private void OnDisable() {
		StopCoroutine("BlinkSequence");
		// The final state is hidden when deactivateWhenDone is set and shown otherwise, whether
		// blinking finished or was interrupted.
		if (deactivateWhenDone) {
			if (widget != null && sprite == null) widget.alpha = 0;
			if (label != null) label.enabled = false;
			if (sprite != null) sprite.enabled = false;
		} else {
			if (widget != null && sprite == null) widget.alpha = 1;
			if (label != null) label.enabled = true;
			if (sprite != null) sprite.enabled = true;
		}
	}
}
