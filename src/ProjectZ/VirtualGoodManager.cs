/*
 * Loads every power-up definition once, from text assets bundled under Resources, on first access
 * to the singleton. The constructor reads an index file whose entries name one data file per good.
 * Each loader resolves its file under the base path, decodes it, and builds the single item plus
 * its list of packs. The combo loader builds only a list of packs. Every item constructed here
 * registers itself for purchase as it is built, so loading the manager is also what makes these
 * goods purchasable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cynora.Helpers;

namespace Cynora.ProjectZ
{
	public class VirtualGoodManager
	{
		/// <summary>
		/// Resources-relative folder; Resources.Load takes paths without the file extension, so
		/// index entries name files the same way.
		/// </summary>
		private const string VIRTUAL_GOODS_BASE_PATH = "Data/VirtualGoods";
		private const string VIRTUAL_GOODS_JSON_FILE_PATH = "Data/VirtualGoods/virtualGoods";
		
		/// <summary>
		/// Stays null until the first read of Instance, which triggers the whole load.
		/// </summary>
		private static VirtualGoodManager instance;
		
		public static VirtualGoodManager Instance {
			get {
				if (instance == null) {
					// If any step of loading throws, the assignment never happens, and the next
					// access tries the full load again.
					instance = new VirtualGoodManager();
				}
				
				return instance;
			}
			
			private set{}
		}
		
		public CapacityIncrement CapacityRefill {
			get;
			private set;
		}
		
		public BulletTimeVG BulletTimeSingle {
			get;
			private set;
		}
		
		public List<BulletTimeVGPack> BulletTimePacks {
			get;
			private set;		
		}
		
		public FatalArrowVG FatalArrowSingle {
			get;
			private set;
		}
		
		public List<FatalArrowVGPack> FatalArrowPacks {
			get;
			private set;		
		}
		
		public RadarVG RadarSingle {
			get;
			private set;
		}
			
		public List<RadarVGPack> RadarPacks {
			get;
			private set;		
		}
		
		public List<VirtualGoodsComboPack> ComboPacks {
			get;
			private set;		
		}
		
		private VirtualGoodManager() {
			Init();
		}
		
		private void Init() {
			// Resources.Load returns null for a missing asset, so a wrong path fails here with a
			// null reference rather than an empty list.
			string jsonStr = Resources.Load<TextAsset>(VIRTUAL_GOODS_JSON_FILE_PATH).text;
			// The index must decode to a JSON object; its keys capacityRefill, bulletTimeFile,
			// fatalArrowFile, radarFile and combosFile are read below.
			Hashtable goodsData = MiniJSON.jsonDecode(jsonStr) as Hashtable;
			CapacityRefill = new CapacityIncrement(goodsData["capacityRefill"] as Hashtable);
			LoadBulletTimePacks(goodsData);
			LoadFatalArrowPacks(goodsData);
			LoadRadarPacks(goodsData);
			LoadComboPacks(goodsData);
		}
		
		private void LoadBulletTimePacks(Hashtable data) {
			// The index value is a file name relative to the base folder, joined here into a full
			// Resources path.
			string fileName = FileSystemHelper.Combine(new string[]{VIRTUAL_GOODS_BASE_PATH, data["bulletTimeFile"] as string});
			string jsonStr = Resources.Load<TextAsset>(fileName).text;
			Hashtable bulletTimeData = MiniJSON.jsonDecode(jsonStr) as Hashtable;
			
			BulletTimeSingle = new BulletTimeVG(bulletTimeData["single"] as Hashtable);

			List<BulletTimeVGPack> packs = new List<BulletTimeVGPack>();
			// Every element of "packs" must be an object, because the foreach casts each one to
			// Hashtable; a missing "packs" key makes the cast yield null and the loop throw.
			foreach(Hashtable bulletTimeVG in bulletTimeData["packs"] as ArrayList) {
				packs.Add(new BulletTimeVGPack(bulletTimeVG));
			}
			
			// Assigned only after the whole list is built, so the property never exposes a partly
			// filled list.
			BulletTimePacks = packs;
		}
		
		private void LoadFatalArrowPacks(Hashtable data) {
			string fileName = FileSystemHelper.Combine(new string[]{VIRTUAL_GOODS_BASE_PATH, data["fatalArrowFile"] as string});
			string jsonStr = Resources.Load<TextAsset>(fileName).text;
			Hashtable fatalArrowData = MiniJSON.jsonDecode(jsonStr) as Hashtable;
			
			FatalArrowSingle = new FatalArrowVG(fatalArrowData["single"] as Hashtable);

			List<FatalArrowVGPack> packs = new List<FatalArrowVGPack>();
			foreach(Hashtable fatalArrowVG in fatalArrowData["packs"] as ArrayList) {
				packs.Add(new FatalArrowVGPack(fatalArrowVG));
			}
			
			FatalArrowPacks = packs;
		}
		
		private void LoadRadarPacks(Hashtable data) {
			string fileName = FileSystemHelper.Combine(new string[]{VIRTUAL_GOODS_BASE_PATH, data["radarFile"] as string});
			string jsonStr = Resources.Load<TextAsset>(fileName).text;
			Hashtable radarData = MiniJSON.jsonDecode(jsonStr) as Hashtable;
			
			RadarSingle = new RadarVG(radarData["single"] as Hashtable);

			List<RadarVGPack> packs = new List<RadarVGPack>();
			foreach(Hashtable radarVG in radarData["packs"] as ArrayList) {
				packs.Add(new RadarVGPack(radarVG));
			}
			
			RadarPacks = packs;
		}
		
		private void LoadComboPacks(Hashtable data) {
			string fileName = FileSystemHelper.Combine(new string[]{VIRTUAL_GOODS_BASE_PATH, data["combosFile"] as string});
			string jsonStr = Resources.Load<TextAsset>(fileName).text;
			// Unlike the other data files, the combos file has a JSON array at its top level, not
			// an object.
			ArrayList comboData = MiniJSON.jsonDecode(jsonStr) as ArrayList;
			
			List<VirtualGoodsComboPack> packs = new List<VirtualGoodsComboPack>();
			foreach(Hashtable comboDataPack in comboData) {
				packs.Add(new VirtualGoodsComboPack(comboDataPack));
			}
			
			ComboPacks = packs;			
		}
	}
}
