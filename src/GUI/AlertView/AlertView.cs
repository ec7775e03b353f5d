/*
 * Persistent singleton that shows a popup by adding one of four NGUI prefabs as its child and
 * passing the titles to that prefab's AlertViewController. Each Init stores the caller's callback
 * and replaces any earlier one, so clicks go to the most recent popup's callback. Clicks return
 * through OnButtonClickRecieved, either as a string index converted to int or as an int, and are
 * forwarded to that callback. CreateAlertView builds a bare panel-based controller without a
 * prefab.
 */
using UnityEngine;
using System;
using Cynora.Behaviours;

namespace Cynora.GUI.AlertView
{
	public class AlertView : UnityPersistentSingleton<AlertView>
	{
		public GameObject prefabOneBtnAlertView;
		public GameObject prefabTwoBtnAlertView;
		public GameObject prefabThreeBtnAlertView;
		public GameObject prefabTwoBtnAlertViewLarge;

		public delegate void OnButtonClick (int buttonIndex);
		private OnButtonClick onButtonClick;

		private AlertViewController impl;

		protected override void Awake ()
		{
			base.Awake ();
		}

		public void Init (string title , OnButtonClick method , string buttonOneTitle , string buttonTwoTitle)
		{
			// Titles longer than 40 characters get the large two-button prefab. A null title
			// throws here before anything is created.
			if (title.Length > 40) {
				impl = CreateTwoBtnAlertViewLarge ();
			} else {
				impl = CreateTwoBtnAlertView ();
			}
			onButtonClick = method;
			impl.Init (title, buttonOneTitle, buttonTwoTitle);
		}

		public void Init (string title , OnButtonClick method , string buttonOneTitle)
		{
			impl = CreateOneBtnAlertView ();
			onButtonClick = method;
			impl.Init (title, buttonOneTitle);
		}

		public void Init (string title , OnButtonClick method , string buttonOneTitle , string buttonTwoTitle , string buttonThreeTitle)
		{
			impl = CreateThreeBtnAlertView ();
			onButtonClick = method;
			impl.Init (title, buttonOneTitle, buttonTwoTitle , buttonThreeTitle);
		}

		private AlertViewController CreateOneBtnAlertView ()
		{
			// The prefab must carry an AlertViewController; otherwise GetComponent returns null
			// and the caller's impl.Init throws.
			return NGUITools.AddChild (base.gameObject, prefabOneBtnAlertView).GetComponent <AlertViewController> ();
		}

		private AlertViewController CreateTwoBtnAlertView ()
		{
			return NGUITools.AddChild (base.gameObject, prefabTwoBtnAlertView).GetComponent <AlertViewController> ();
		}

		private AlertViewController CreateTwoBtnAlertViewLarge ()
		{
			return NGUITools.AddChild (base.gameObject, prefabTwoBtnAlertViewLarge).GetComponent <AlertViewController> ();
		}

		private AlertViewController CreateThreeBtnAlertView ()
		{
			return NGUITools.AddChild (base.gameObject, prefabThreeBtnAlertView).GetComponent <AlertViewController> ();
		}

		public void OnButtonClickRecieved (string buttonIndex)
		{
			if (onButtonClick != null) {
				// The text must be numeric: "1" gives 1, while non-numeric text throws
				// FormatException before the callback runs.
				onButtonClick (Convert.ToInt32 (buttonIndex));
			}
		}

		public void OnButtonClickRecieved (int buttonIndex)
		{
			if (onButtonClick != null) {
				onButtonClick (buttonIndex);
			}			
		}

		public AlertViewController CreateAlertView ()
		{
			GameObject alertViewGameObject = new GameObject ("_UIAlertView");
			alertViewGameObject.layer = 8;
			alertViewGameObject.transform.parent = base.gameObject.transform;
			alertViewGameObject.transform.localScale = Vector3.one;
			
			UIPanel panel = alertViewGameObject.AddComponent<UIPanel> ();
			// Alpha 0 keeps the panel invisible until something raises it, and depth 100 orders it
			// above panels of lower depth.
			panel.alpha = 0;
			panel.depth = 100;
			return alertViewGameObject.AddComponent<AlertViewController> ();
		}
	}
}
