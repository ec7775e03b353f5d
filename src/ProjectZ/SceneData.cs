/*
 * Holds one scene's id, display name and three series icon paths, copied from a parsed table; any
 * missing key leaves its property null.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class SceneData {
		string id;
		string name;

		public SceneData(Hashtable scene) {
			this.Id = scene["id"] as string;
			this.Name = scene["name"] as string;
			this.HuntingSeriesIconPath = scene["huntingSeriesIconPath"] as string;
			this.TrophySeriesIconPath = scene["trophySeriesIconPath"] as string;
			this.ContractKillingSeriesIconPath = scene["contractKillingSeriesIconPath"] as string;
		}

		public string Id {
			get {
				return this.id;
			}
			private set {
				this.id = value;
			}
		}

		public string Name {
			get {
				return this.name;
			}
			private set {
				this.name = value;
			}
		}
		
		public string HuntingSeriesIconPath {
			get;
			private set;
		}
		
		public string TrophySeriesIconPath {
			get;
			private set;
		}
		
		public string ContractKillingSeriesIconPath {
			get;
			private set;
		}
	}
}
