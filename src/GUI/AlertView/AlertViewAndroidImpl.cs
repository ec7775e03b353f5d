/*
 * Declares a class with no members, so it adds no alert behaviour.
 */
using UnityEngine;

namespace Cynora.GUI.AlertView
{
	public class AlertViewAndroidImpl
	{

	}
}
