/*
 * Defines the fixed set of weather effects as instances with a string id. The static constructor
 * creates Rain and Lightning, and each constructor registers its instance in a static dictionary
 * keyed by id and in an ordered list. These back the id lookup and the list of all effects.
 */
using System.Collections.Generic;

namespace Cynora.ProjectZ {
	public class WeatherEffect {
		public static readonly WeatherEffect Rain;
		public static readonly WeatherEffect Lightning;
		
		static WeatherEffect() {
			Rain = new WeatherEffect( "rain" );
			Lightning = new WeatherEffect( "lightning" );
		}

		public readonly string Id;
		
		private static Dictionary<string, WeatherEffect> weatherEffects;
		private static List<WeatherEffect> weatherEffectsListCache;
		 
		private WeatherEffect( string id ) {
			Id = id;
			Register( this );
		}
		
		public static WeatherEffect GetWeatherEffect( string id ) {
			// An unknown id throws KeyNotFoundException.
			return weatherEffects[ id ];
		}
		
		public static List<WeatherEffect> GetAllWeatherEffects() {
			return weatherEffectsListCache;
		}
		
		private static void Register( WeatherEffect weatherEffect ) {
			if( weatherEffects == null ) {
				weatherEffects = new Dictionary<string, WeatherEffect>();
			}
			
			if( weatherEffectsListCache == null ) {
				weatherEffectsListCache = new List<WeatherEffect>();
			}
			
			// A repeated id throws ArgumentException from Dictionary.Add.
			weatherEffects.Add( weatherEffect.Id, weatherEffect );
			weatherEffectsListCache.Add( weatherEffect );
		}
	}
}
