/*
 * Hands out the store the game saves its settings in.
 */
namespace Cynora.Persistence {
	public static class PersistentStoreFactory {
		private static IPersistentStore store;

		public static IPersistentStore GetPersistentStore() {
			if (store == null) {
				store = new PlayerPrefsPersistentStore();
			}
			return store;
		}
	}
}
