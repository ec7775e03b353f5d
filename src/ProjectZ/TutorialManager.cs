/*
 * Knows how far the player has gone through the tutorial. The state is kept in the persistent
 * store, so a tutorial once started stays started.
 */
using Cynora.Persistence;

namespace Cynora.ProjectZ {
	public class TutorialManager {
		public enum TutorialState {
			NOT_STARTED,
			STARTED,
			COMPLETED
		}

		private const string TUTORIAL_STATE_KEY = "TutorialManager.State";

		private static TutorialManager instance;

		private TutorialManager() {
		}

		public static TutorialManager Instance {
			get {
				if (instance == null) {
					instance = new TutorialManager();
				}
				return instance;
			}
		}

		public TutorialState CurrentTutorialState {
			get {
				return (TutorialState)PersistentStoreFactory.GetPersistentStore().GetInt(TUTORIAL_STATE_KEY);
			}
			set {
				IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
				store.SetInt(TUTORIAL_STATE_KEY, (int)value);
				store.Save();
			}
		}
	}
}
