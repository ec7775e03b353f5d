/*
 * Forwards alert requests to native functions bound through DllImport("__Internal"), which
 * resolves to code linked statically into the player. These calls therefore work only in a build
 * that links those functions. SetAlertViewGameObjectListener gives the native side a GameObject
 * name, and each Init passes title, message and button titles through unchanged.
 */
using System.Runtime.InteropServices;

namespace Cynora.GUI.AlertView
{
	public class AlertViewIOSImpl
	{
		[DllImport("__Internal")]
		static extern void alert_view_set_listener_game_object (string goName);

		[DllImport("__Internal")]
		static extern void alert_view_init_one_button (string title, string message, string buttonOneTitle);

		[DllImport("__Internal")]
		static extern void alert_view_init_two_button (string title, string message, string buttonOneTitle, string buttonTwoTitle);


		public void SetAlertViewGameObjectListener (string name)
		{
			alert_view_set_listener_game_object (name);
		}

		public void Init (string title, string message, string buttonOneTitle)
		{
			alert_view_init_one_button (title, message, buttonOneTitle);
		}

		public void Init (string title, string message, string buttonOneTitle, string buttonTwoTitle)
		{
			alert_view_init_two_button (title, message, buttonOneTitle, buttonTwoTitle);
		}
	}
}
