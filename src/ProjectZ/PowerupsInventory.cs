/*
 * The power-ups the player holds, by PowerupType. The counts are the ones VirtualGoodsInventory
 * keeps for the matching goods codes; adding units adds the single good from VirtualGoodManager
 * once per unit.
 */

namespace Cynora.ProjectZ {
	public class PowerupsInventory {
		private static PowerupsInventory instance;
		
		private PowerupsInventory() {
		}
		
		public static PowerupsInventory Instance {
			get {
				if( instance == null ) {
					instance = new PowerupsInventory();
				}
				return instance;
			}
		}
		
		public uint Count( PowerupType type ) {
			return VirtualGoodsInventory.Instance.Count( GetSingle( type ).Code );
		}
		
		public void Add( PowerupType type, uint units ) {
			VirtualGoods single = GetSingle( type );
			for( uint i = 0; i < units; i++ ) {
				VirtualGoodsInventory.Instance.Add( single );
			}
		}
		
		public bool Remove( PowerupType type, uint units ) {
			return VirtualGoodsInventory.Instance.Remove( GetSingle( type ).Code, units );
		}
		
		private VirtualGoods GetSingle( PowerupType type ) {
			switch( type ) {
				case PowerupType.FatalArrow:
					return VirtualGoodManager.Instance.FatalArrowSingle;
				case PowerupType.Radar:
					return VirtualGoodManager.Instance.RadarSingle;
				default:
					return VirtualGoodManager.Instance.BulletTimeSingle;
			}
		}
	}
}
