/*
 * Stand-in for NGUI's TweenAlpha: fades the widget (or else the panel) on its object from `from`
 * to `to`.
 */
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void SetValue(bool atEnd) {
		float value = atEnd ? to : from;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) {
			widget.alpha = value;
		} else {
			GetComponent<UIPanel>().alpha = value;
		}
	}
}
