/*
 * Base for spawners ticked by the Ticker during a mission. Setup prepares the schedule, Start
 * registers with the Ticker so Update is called with the time since then, Stop unregisters, and
 * Cleanup removes what was spawned.
 */
namespace Cynora.ProjectZ {
	public abstract class AbstractSpawner : ITickable {
		protected Mission quest;

		protected AbstractSpawner(Mission quest) {
			this.quest = quest;
		}

		public abstract void Setup();

		public abstract void Cleanup();

		public virtual void Start() {
			Ticker.Instance.Register(this);
		}

		public virtual void Stop() {
			Ticker.Instance.Unregister(this);
		}

		public abstract void Update(TickerTime time);
	}
}
