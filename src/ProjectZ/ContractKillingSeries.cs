/*
 * A region's contract-killing missions. They are loaded and played in order with a bookmark in
 * the store like any NormalSeries, but the series shows no progress bar.
 */
using System.Collections;

namespace Cynora.ProjectZ {
	public class ContractKillingSeries : NormalSeries {
		public ContractKillingSeries(Hashtable seriesData, RegionData region, string seriesPath) : base(seriesData, region, seriesPath) {
			HasProgressBar = false;
		}
	}
}
