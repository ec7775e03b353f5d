/*
 * Scrolls a texture's UV offset by scrollSpeed units a second, wrapping at 1. Pause holds the
 * offset where it is and Resume lets it scroll on.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class UVAnimation : MonoBehaviour {
		public float scrollSpeed = 1f;

		public float Offset { get; private set; }

		private void Update() {
			Offset = Mathf.Repeat( Offset + scrollSpeed * Time.deltaTime, 1f );
		}

		public void Pause() {
			enabled = false;
		}

		public void Resume() {
			enabled = true;
		}
	}
}
