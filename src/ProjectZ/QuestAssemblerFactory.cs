/*
 * Picks the scene assembler that matches a mission's type, comparing with MissionType.Equals, and
 * builds it around that mission.
 */
namespace Cynora.ProjectZ {
	public static class QuestAssemblerFactory {

		public static AbstractQuestAssembler GetQuestAssembler(Mission quest) {
			if (quest.Type.Equals(MissionType.SupplyCollector)) {
				return new SupplyCollectorQuestAssembler(quest);
			} else if (quest.Type.Equals(MissionType.Scientist)) {
				return new ScientistQuestAssembler(quest);
			} else if (quest.Type.Equals(MissionType.Survivor)) {
				return new SurvivorQuestAssembler(quest);
			} else if (quest.Type.Equals(MissionType.Safehouse)) {
				return new SafehouseQuestAssembler(quest);
			} else if (quest.Type.Equals(MissionType.Bait)) {
				return new BaitQuestAssembler(quest);
			} else if (quest.Type.Equals(MissionType.ChasingRefugees)) {
				return new ChasingRefugeesQuestAssembler(quest);
			}
			// Any type other than the six handled above stops assembly with an ArgumentException
			// that names the type.
			throw new System.ArgumentException(string.Format("Cannot build QuestAssembler: Unsupported quest type '{0}'", quest.Type));
		}

	}
}
