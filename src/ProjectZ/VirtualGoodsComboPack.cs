/*
 * A purchasable bundle that grants several kinds of goods at once, each with its own unit count;
 * VirtualGoodsInventory adds every entry when the combo is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cynora.ProjectZ
{
	public class VirtualGoodsComboPack : VirtualGoodsBase
	{
		public VirtualGoodsComboPack(Hashtable data): base(data)
		{
			Init (data);
		}
		
		public Dictionary<VirtualGoodsCode, uint> Packs {
			get;
			private set;
		}
		
		private void Init(Hashtable data)
		{
			Dictionary<VirtualGoodsCode, uint> packs = new Dictionary<VirtualGoodsCode, uint>();
			foreach(Hashtable packData in data["packs"] as ArrayList) {
				VirtualGoodsCode goodsCode = VirtualGoodsCode.GetVirtualGoodsCode(packData["goodsCode"] as string);
				// Convert.ToUInt32 accepts whatever numeric type the decoder produced, and it
				// throws for negative or oversized values.
				uint units = Convert.ToUInt32(packData["units"]);
				
				// Listing the same code twice in one combo makes Add throw.
				packs.Add(goodsCode, units);
			}
			
			Packs = packs;
		}
	}
}
