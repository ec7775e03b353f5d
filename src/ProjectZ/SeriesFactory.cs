/*
 * Maps a series code to its concrete series type; hunting and trophy both give NormalSeries.
 */
using System.Collections;
using Cynora.Utils;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class SeriesFactory {
		public SeriesFactory() {
		}

		/// <summary>
		/// Matches by reference against the static instances and returns null for any other code.
		/// </summary>
		public static Series CreateSeries(SeriesCode seriesCode, Hashtable seriesData, RegionData region, string seriesPath) {
			Series series = null;
			if (seriesCode == SeriesCode.HuntingSeries) {
				series = new NormalSeries(seriesData, region, seriesPath);
			} else if (seriesCode == SeriesCode.TrophySeries) {
				series = new NormalSeries(seriesData, region, seriesPath);
			} else if (seriesCode == SeriesCode.ContractKillingSeries) {
				series = new ContractKillingSeries(seriesData,region, seriesPath);
			}
			return series;
		}
	}
}
