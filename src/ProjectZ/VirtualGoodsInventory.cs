/*
 * Keeps the player's stock of each power-up in memory and mirrors it to the persistent store. On
 * first access it reads one integer per registered code, stored under the key
 * "VirtualGoodsInventory." followed by the code id, with absent keys counting as 0. Every
 * successful change rewrites all entries. Removal happens only when enough units are held.
 */
using System;
using System.Collections.Generic;
using Cynora.Persistence;

namespace Cynora.ProjectZ
{
	public class VirtualGoodsInventory
	{
		/// <summary>
		/// Has an entry for every registered code once LoadInventory has run, so the lookups below
		/// do not miss for those codes.
		/// </summary>
		private Dictionary<VirtualGoodsCode, uint> inventory;
		
		private VirtualGoodsInventory() {
			LoadInventory();
		}
		
		private static VirtualGoodsInventory instance = null;
		public static VirtualGoodsInventory Instance {
			get {
				if (instance == null) {
					instance = new VirtualGoodsInventory();
				}
				
				return instance;
			}
		}
		
		public bool Has(VirtualGoodsCode goodsCode) {
			// True when at least one unit is held.
			return Count(goodsCode) != 0;
		}
		
		public uint Count(VirtualGoodsCode goodsCode) {
			return inventory[goodsCode];
		}
		
		public void Add(VirtualGoods goods) {
			// A single good always counts as one unit.
			Add(goods.Code, 1);
		}
		
		public void Add(VirtualGoodsPack goodsPack) {
			Add(goodsPack.Code, goodsPack.Units);
		}
		
		public void Add(VirtualGoodsComboPack goodsComboPack) {
			foreach(KeyValuePair<VirtualGoodsCode, uint> pack in goodsComboPack.Packs) {
				Add(pack.Key, pack.Value);				
			}
		}
		
		private void Add(VirtualGoodsCode goodsCode, uint units) {
			inventory[goodsCode] = inventory[goodsCode] + units;
			// Writes back every code, not only the one that changed, and each write calls Save
			// separately.
			PersistInventory();
		}
		
		public bool Remove(VirtualGoodsCode goodsCode, uint units) {
			bool removed = false;
			// Removing more than is held is refused: false is returned and the count stays
			// unchanged, which also keeps the unsigned count from going below zero.
			if (inventory[goodsCode] >= units) {
				inventory[goodsCode] = inventory[goodsCode] - units;
				PersistInventory();
				
				removed = true;
			}
			
			return removed;
		}
		
		private void LoadInventory() {
			inventory = new Dictionary<VirtualGoodsCode, uint>();
			foreach(VirtualGoodsCode virtualGoodsCode in VirtualGoodsCode.GetAllVirtualGoods()) {
				inventory[virtualGoodsCode] = LoadFromPersistenceLayer(virtualGoodsCode);
			}
		}
		
		private void PersistInventory() {
			foreach(KeyValuePair<VirtualGoodsCode, uint> item in inventory) {
				SaveIntoPersistenceLayer(item.Key, item.Value);
			}
		}
		
		private string BuildPersistenceLayerKey(VirtualGoodsCode goodsCode) {
			return string.Join(".", new string[]{"VirtualGoodsInventory", goodsCode.Id});
		}
		
		private uint LoadFromPersistenceLayer(VirtualGoodsCode goodsCode) {
			string key = BuildPersistenceLayerKey(goodsCode);
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			
			// A key that was never written reads as 0; a stored negative value would make
			// Convert.ToUInt32 throw.
			return Convert.ToUInt32(store.GetInt(key, 0));
		}
		
		private void SaveIntoPersistenceLayer(VirtualGoodsCode goodsCode, uint value) {
			string key = BuildPersistenceLayerKey(goodsCode);
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			
			// Counts above int.MaxValue make Convert.ToInt32 throw, because the store holds signed
			// ints.
			store.SetInt(key, Convert.ToInt32(value));
			store.Save();
		}
	}
}
