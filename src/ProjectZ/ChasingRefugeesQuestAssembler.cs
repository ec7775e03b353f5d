/*
 * Assembles a chasing-refugees mission: its refugees come from a RefugeeSpawner set up from the
 * mission's refugeesInfo and ticked by the Ticker. Cleanup stops it and removes its refugees.
 */
namespace Cynora.ProjectZ {
	public class ChasingRefugeesQuestAssembler : AbstractQuestAssembler {
		private RefugeeSpawner refugeeSpawner;

		public ChasingRefugeesQuestAssembler(Mission mission) : base(mission) {}

		protected override void InstantiateCharacters() {
			refugeeSpawner = RefugeeSpawnerFactory.GetRefugeeSpawner(CharacterFactories.Instance.GetRefugeeFactory(), quest);
			refugeeSpawner.Setup();
			refugeeSpawner.Start();
		}

		public override void Cleanup() {
			refugeeSpawner.Stop();
			refugeeSpawner.Cleanup();
		}

	}
}
