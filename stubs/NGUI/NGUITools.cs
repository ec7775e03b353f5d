/*
 * Stand-in for NGUI's NGUITools; only AddChild: a copy of the prefab placed under the parent
 * with the prefab's local pose, on the parent's layer.
 */
using UnityEngine;

public static class NGUITools {
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform, false);
		go.layer = parent.layer;
		return go;
	}
}
