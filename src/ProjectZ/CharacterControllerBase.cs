/*
 * Base for the mission characters' controllers: the engine messages subclasses extend, and a
 * Paused state that Pause and Resume switch.
 */
using Cynora.Behaviours;

namespace Cynora.ProjectZ {
	public abstract class CharacterControllerBase : EnhancedMonoBehaviour, IPauseable {

		public bool Paused { get; private set; }

		protected virtual void Awake() {}

		protected virtual void OnEnable() {}

		protected virtual void OnDisable() {}

		public virtual void Pause() {
			Paused = true;
		}

		public virtual void Resume() {
			Paused = false;
		}
	}
}
