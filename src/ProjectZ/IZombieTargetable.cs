/*
 * Tells zombies whether an object is targetable and gives its target GameObject.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
	// marks the implementor as a zombie target
	public interface IZombieTargetable
	{
		bool Targetable{ get; }
		
		GameObject TargetObject{ get;}
	}
}
