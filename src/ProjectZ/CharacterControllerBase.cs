/*
 * Base for the mission characters' controllers: the engine messages subclasses extend, and a
 * Paused state that Pause and Resume switch. While enabled, the game's pause and resume
 * ("GamePaused", "GameResumed") reach Pause and Resume.
 */
using Cynora.Behaviours;

namespace Cynora.ProjectZ {
	public abstract class CharacterControllerBase : EnhancedMonoBehaviour, IPauseable {

		public bool Paused { get; private set; }

		protected virtual void Awake() {}

		protected virtual void OnEnable() {
			Messenger.AddListener("GamePaused", Pause);
			Messenger.AddListener("GameResumed", Resume);
		}

		protected virtual void OnDisable() {
			Messenger.RemoveListener("GamePaused", Pause);
			Messenger.RemoveListener("GameResumed", Resume);
		}

		public virtual void Pause() {
			Paused = true;
		}

		public virtual void Resume() {
			Paused = false;
		}
	}
}
