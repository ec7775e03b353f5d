/*
 * Builds a refugee spawner for a mission around the given refugee factory.
 */
namespace Cynora.ProjectZ {
	public static class RefugeeSpawnerFactory {
		
		public static RefugeeSpawner GetRefugeeSpawner(RefugeeFactory refugeeFactory, Mission quest) {
			return new RefugeeSpawner(refugeeFactory, quest);
		}

	}
}
