/*
 * Adds a unit count, read from "units", to a power-up good; adding the pack to the inventory adds
 * that many units.
 */
using System;
using System.Collections;

namespace Cynora.ProjectZ
{
	public class VirtualGoodsPack: VirtualGoods
	{
		protected VirtualGoodsPack(Hashtable data) : base(data)
		{
			Init(data);
		}

		public uint Units {
			get;
			protected set;
		}
		
		private void Init(Hashtable data)
		{
			Units = Convert.ToUInt32(data["units"]);
		}
	}

}
