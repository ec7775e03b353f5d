/*
 * Defines the fixed set of mission characters, each identified by the string used as a key in the
 * character prefab mappings.
 */
namespace Cynora.ProjectZ {
	public class CharacterType {
		public static readonly CharacterType Refugee = new CharacterType("refugee");
		public static readonly CharacterType Scientist = new CharacterType("scientist");
		public static readonly CharacterType Survivor = new CharacterType("survivor");
		public static readonly CharacterType SupplyCollector = new CharacterType("supply-collector");

		public readonly string Id;

		private CharacterType(string id) { Id = id; }
	}
}
