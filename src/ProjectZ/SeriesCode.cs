/*
 * Fixed set of series codes that add themselves to a static lookup table and ordered list while
 * the static fields are initialized.
 */
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public class SeriesCode {
		public static SeriesCode HuntingSeries = new SeriesCode("huntingSeries", "Hunting Series");
		public static SeriesCode ContractKillingSeries = new SeriesCode("contractKillingSeries", "Contract Killing Series");
		public static SeriesCode TrophySeries = new SeriesCode("trophySeries", "TrophySeries");

		/// <summary>
		/// These have no initializers, so they are still null while the three instances above are
		/// constructed; Register creates them on first use.
		/// </summary>
		static Dictionary<string, SeriesCode> series;
		static List<SeriesCode> seriesCache;

		SeriesCode(string id, string friendlyName) {
			this.Id = id;
			this.FriendlyName = friendlyName;
			this.Register(this);
		}

		public string Id {
			get {
				return this.id;
			}
			private set {
				this.id = value;
			}
		}

		public string FriendlyName {
			get {
				return this.friendlyName;
			}
			private set {
				this.friendlyName = value;
			}
		}

		/// <summary>
		/// Returns null for an unknown id; a null id throws from ContainsKey.
		/// </summary>
		public static SeriesCode GetSeriesCode(string id) {
			if (series.ContainsKey(id)) {
				return series[id];
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// Returns the live shared list in registration order: hunting, contract killing, then
		/// trophy.
		/// </summary>
		public static List<SeriesCode> GetAllSeriesCode() {
			return seriesCache;
		}

		string id;
		string friendlyName;

		void Register(SeriesCode seriesCode) {
			if (series == null) {
				series = new Dictionary<string, SeriesCode>();
			}
			
			if (seriesCache == null) {
				seriesCache = new List<SeriesCode>();
			}
			
			// Dictionary.Add throws if two codes share an id.
			series.Add(seriesCode.Id, seriesCode);
			seriesCache.Add(seriesCode);
		}
	}
}
