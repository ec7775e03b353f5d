/*
 * Stand-in for NGUI's UIPanel: groups widgets; its alpha and draw depth are kept.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
	public int depth;
}
