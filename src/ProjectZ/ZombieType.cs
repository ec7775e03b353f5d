/*
 * Defines the fixed set of zombie types as instances with a string id. The static constructor
 * creates the five types. Each constructor registers its instance in a static dictionary keyed by
 * id and in an ordered list, both created on first use.
 */
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public class ZombieType {
		public static readonly ZombieType PlumberZombie;
		
		public static readonly ZombieType RunningPlumberZombie;
		
		public static readonly ZombieType FatMaleZombie;
		
		public static readonly ZombieType FatFemaleZombie;
		
		public static readonly ZombieType SprinterMaleZombie;
		
		static ZombieType() {
			PlumberZombie = new ZombieType( "plumber-zombie" );
			RunningPlumberZombie = new ZombieType( "running-plumber-zombie" );
			FatMaleZombie = new ZombieType( "fat-male-zombie" );
			FatFemaleZombie = new ZombieType( "fat-female-zombie" );
			SprinterMaleZombie = new ZombieType( "sprinter-male-zombie" );
		}
		
		public readonly string Id;
		
		private static Dictionary<string, ZombieType> zombieTypes;
		private static List<ZombieType> zombieTypesListCache;
		 
		private ZombieType( string id ) {
			Id = id;
			Register( this );
		}
		
		public static ZombieType GetZombieType( string id ) {
			// An unknown id throws KeyNotFoundException.
			return zombieTypes[ id ];
		}
		
		public static List<ZombieType> GetAllZombieTypes() {
			// Returns the internal list itself, in creation order.
			return zombieTypesListCache;
		}
		
		private static void Register( ZombieType zombieType ) {
			if( zombieTypes == null ) {
				zombieTypes = new Dictionary<string, ZombieType>();
			}
			
			if( zombieTypesListCache == null ) {
				zombieTypesListCache = new List<ZombieType>();
			}
			
			// A repeated id throws ArgumentException.
			zombieTypes.Add( zombieType.Id, zombieType );
			zombieTypesListCache.Add( zombieType );
		}
	}
}
