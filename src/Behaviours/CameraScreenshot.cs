/*
 * Writes a PNG screenshot named by fileName each time the C key is released; quality is passed as
 * the capture's size multiplier.
 */
using UnityEngine;

namespace Cynora.Behaviours {
	public class CameraScreenshot : MonoBehaviour {
		public string fileName = "screenshot";
		public int quality = 4;
		
		void Update() {
			if(Input.GetKeyUp(KeyCode.C)) {
				Debug.Log("Screenshot start");
				Application.CaptureScreenshot(fileName+".png", quality);
				Debug.Log("Screenshot end");
			}
		}
	}
}
