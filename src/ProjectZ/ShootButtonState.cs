/*
 * Shoot button states; DOWN is zero, so unset fields read as DOWN, not NONE.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
	public enum ShootButtonState
	{
		DOWN,
		UP,
		NONE
	}
}
