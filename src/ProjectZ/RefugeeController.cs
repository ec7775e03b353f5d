/*
 * Runs a refugee from where it appears to its exit marker on its NavMeshAgent.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	[RequireComponent(typeof(UnityEngine.NavMeshAgent))]
	public class RefugeeController : MonoBehaviour {
		private Transform exit;

		public void Init(Mission quest, Transform exit) {
			this.exit = exit;
		}

		public void Begin() {
			NavMeshAgent agent = GetComponent<NavMeshAgent>();
			agent.enabled = true;
			agent.destination = exit.position;
			agent.Resume();
		}
	}
}
