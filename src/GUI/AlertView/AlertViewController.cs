/*
 * One alert on screen, made from an alert prefab by AlertView. It keeps the title and button
 * titles it was given; a press of one of its buttons goes back to AlertView by button index and
 * closes the alert.
 */
using UnityEngine;
using Cynora.Behaviours;

namespace Cynora.GUI.AlertView
{
	public class AlertViewController : MonoBehaviour
	{
		public string title;
		public string[] buttonTitles;

		public void Init (string title, params string[] buttonTitles)
		{
			this.title = title;
			this.buttonTitles = buttonTitles;
		}

		void OnBtnOnePress ()
		{
			OnButtonPress (0);
		}

		void OnBtnTwoPress ()
		{
			OnButtonPress (1);
		}

		void OnBtnThreePress ()
		{
			OnButtonPress (2);
		}

		void OnButtonPress (int buttonIndex)
		{
			UnityPersistentSingleton<AlertView>.Instance.OnButtonClickRecieved (buttonIndex);
			Destroy (gameObject);
		}
	}
}
