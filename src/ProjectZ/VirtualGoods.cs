/*
 * Defines the fixed set of power-up codes and the base classes for sellable goods. A good is built
 * from a decoded JSON object. The base constructor reads "cost" and "purchaseable" and registers
 * the pair with PurchaseableManager, and the derived VirtualGoods then resolves "goodsCode" to one
 * of the registered codes. Base constructors run first, so registration always happens before the
 * code lookup.
 */
using System.Collections;
using System.Collections.Generic;


namespace Cynora.ProjectZ
{
	public class VirtualGoodsCode
	{
		/// <summary>
		/// Static fields initialize in textual order, so these four instances are built while the
		/// collections declared below are still null; this is why Register creates them on demand.
		/// </summary>
		public static readonly VirtualGoodsCode CapacityIncrement = new VirtualGoodsCode("capacity-increment", "Capacity Increment");
		public static readonly VirtualGoodsCode BulletTime = new VirtualGoodsCode("bullet-time", "Bullet Time");
		public static readonly VirtualGoodsCode FatalArrow = new VirtualGoodsCode("fatal-arrow", "Fatal Arrow");
		public static readonly VirtualGoodsCode Radar = new VirtualGoodsCode("radar", "Radar");
		
		/// <summary>
		/// Uses no initializer because one would run after the instances above and wipe the entries
		/// they had just registered.
		/// </summary>
		private static Dictionary<string, VirtualGoodsCode> virtualGoods;
		private static List<VirtualGoodsCode> virtualGoodsListCache;
		
		public string Id {
			get;
			private set;
		}
		
		public string FriendlyName {
			get;
			private set;
		}
		
		private VirtualGoodsCode(string id, string friendlyName) {
			Id = id;
			FriendlyName = friendlyName;
			
			Register(this);
		}
		
		public static VirtualGoodsCode GetVirtualGoodsCode(string id) {
			// An id that is not one of the four registered ids throws KeyNotFoundException.
			return virtualGoods[id];
		}
		
		public static List<VirtualGoodsCode> GetAllVirtualGoods() {
			// Returns the shared registry list itself, in declaration order, and not a copy.
			return virtualGoodsListCache;
		}
		
		private static void Register(VirtualGoodsCode virtualGoodsCode) {
			if (virtualGoods == null) {
				virtualGoods = new Dictionary<string, VirtualGoodsCode>();
			} 
			
			if (virtualGoodsListCache == null){
				virtualGoodsListCache = new List<VirtualGoodsCode>();
			}

			// Dictionary.Add throws on a repeated id, so each id can be declared only once.
			virtualGoods.Add(virtualGoodsCode.Id, virtualGoodsCode);
			virtualGoodsListCache.Add(virtualGoodsCode);
		}
	}

	public abstract class VirtualGoodsBase
	{
		protected VirtualGoodsBase(Hashtable data)
		{
			Init(data);
		}
		
		public Purchaseable Purchaseable {
			get;
			private set;
		}
		
		public Cost Cost {
			get;
			private set; 
		}
		
		private void Init(Hashtable data)
		{
			Hashtable costData = data["cost"] as Hashtable;
			Cost = Cynora.ProjectZ.Cost.CreateFromConfigData(costData);
			
			Purchaseable = new Purchaseable(data["purchaseable"] as Hashtable);
			
			PurchaseableManager.Instance.RegisterPurchaseable(Purchaseable, Cost);
		}
	}

	public abstract class VirtualGoods: VirtualGoodsBase
	{
		protected VirtualGoods(Hashtable data): base(data)
		{
			Init(data);
		}
		
		public VirtualGoodsCode Code {
			get;
			protected set;
		}
		
		private void Init(Hashtable data)
		{
			// The string must match a registered Id exactly, such as "radar", or the lookup
			// throws.
			Code = VirtualGoodsCode.GetVirtualGoodsCode(data["goodsCode"] as string);
		}
	}
}
