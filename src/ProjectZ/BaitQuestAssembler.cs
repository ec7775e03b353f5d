/*
 * Assembles a bait mission: the zombies come from the spawn schedule, so it places no character
 * or prop of its own.
 */
namespace Cynora.ProjectZ {
	public class BaitQuestAssembler : AbstractQuestAssembler {

		public BaitQuestAssembler(Mission mission) : base(mission) {}

		protected override void InstantiateCharacters() {}

	}
}
