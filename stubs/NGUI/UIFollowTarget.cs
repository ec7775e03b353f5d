/*
 * Stand-in for NGUI's UIFollowTarget: keeps the world object a HUD element follows and the UI
 * camera it is seen through (nothing is drawn, so nothing is moved).
 */
using UnityEngine;

public class UIFollowTarget : MonoBehaviour {
	public Transform target;
	public Camera uiCamera;
}
