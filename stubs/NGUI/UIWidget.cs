/*
 * Stand-in for NGUI's UIWidget: the base of everything drawn on the UI; only its alpha is kept.
 */
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public float alpha = 1f;
}
