/*
 * Attaches a bow part id string to a scene object; the public field is serialized and editable in
 * the Inspector.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
	public class BowComponentHint : MonoBehaviour 
	{
		public string bowComponentId;
	}
}
