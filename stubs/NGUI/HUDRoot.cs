/*
 * Stand-in for the HUD Text kit's HUDRoot: the object HUD elements are added under.
 */
using UnityEngine;

public class HUDRoot : MonoBehaviour {
	public static GameObject go;

	void Awake() {
		go = gameObject;
	}
}
