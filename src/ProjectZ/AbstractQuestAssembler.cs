/*
 * Base for the scene assemblers of the mission types. Assemble finds the scene object named by the
 * mission's markerParent entry, places the props and then the characters (a collector looks for
 * its stacks as soon as it is enabled), keeping each in Props or Characters.
 */
using Cynora.Behaviours;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ {
	public abstract class AbstractQuestAssembler {
		protected Mission quest;

		protected AbstractQuestAssembler(Mission quest) {
			this.quest = quest;
			Characters = new List<GameObject>();
			Props = new List<GameObject>();
		}

		public List<GameObject> Characters { get; private set; }
		public List<GameObject> Props { get; private set; }
		protected Transform MarkerParent { get; private set; }

		public void Assemble() {
			MarkerParent = GameObject.Find(quest.MissionSpecifics["markerParent"] as string).transform;
			InstantiateProps();
			InstantiateCharacters();
		}

		/// <summary>
		/// Undoes what the mission set going beyond the placed objects; called when it ends.
		/// </summary>
		public virtual void Cleanup() {}

		protected abstract void InstantiateCharacters();

		protected virtual void InstantiateProps() {}

		/// <summary>
		/// Holds the characters placed so far still for delay seconds, starting with their first
		/// frame, once their own Start has run.
		/// </summary>
		protected void PauseCharacters(float delay) {
			CoroutineScheduler.Instance.StartCoroutine(HoldCharacters(new List<GameObject>(Characters), delay));
		}

		private static IEnumerator HoldCharacters(List<GameObject> characters, float delay) {
			yield return null;
			List<CharacterControllerBase> held = new List<CharacterControllerBase>();
			foreach (GameObject character in characters) {
				CharacterControllerBase controller = character.GetComponent<CharacterControllerBase>();
				if (controller != null) {
					controller.Pause();
					held.Add(controller);
				}
			}
			yield return new WaitForSeconds(delay);
			foreach (CharacterControllerBase controller in held) {
				if (controller != null) {
					controller.Resume();
				}
			}
		}
	}
}
