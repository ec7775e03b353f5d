/*
 * Turns on the weather effects for the current scene. On Awake it disables every registered effect
 * controller, then enables the controllers for each effect listed under weather in the last
 * mission's specifics. Controllers add and remove themselves through the static registration
 * methods, so only controllers whose own Awake has already run are reached. OnDestroy disables
 * them all again.
 */
using System.Collections.Generic;
using Cynora.Behaviours;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class WeatherEffectsController : MonoBehaviour {
		
		#region effect controller registration
		
		/// <summary>
		/// Static, so registrations outlive any one instance of this component. An effect whose
		/// last controller deregisters is removed entirely.
		/// </summary>
		private static Dictionary<WeatherEffect, List<AbstractWeatherEffectController>> effectControllers = new Dictionary<WeatherEffect, List<AbstractWeatherEffectController>>();
		
		#endregion
		
		private void Awake() {
			// Deactivate all weather effects
			DisableEffects();
			
			// Activate the weather effects of the last mission
			foreach (WeatherEffect effect in GetQuestWeatherEffects(UnityPersistentSingleton<GameManager>.Instance.lastMission)) {
				EnableEffect(effect);
			}	
		}
		
		private void EnableEffect( WeatherEffect effect ) {
			if( !effectControllers.ContainsKey( effect ) ) {
				return;
			}
			
			foreach( AbstractWeatherEffectController controller in effectControllers[effect] ) {
				controller.EnableEffect();
			}
		}
		
		private void DisableEffects() {
			foreach( KeyValuePair<WeatherEffect, List<AbstractWeatherEffectController>> pair in effectControllers ) {
				foreach( AbstractWeatherEffectController controller in pair.Value ) {
					controller.DisableEffect();
				}
			}
		}
		
		private void OnDestroy() {
			DisableEffects();
		}
		
		public static void RegisterEffectController( WeatherEffect effect, AbstractWeatherEffectController controller ) {
			if(effectControllers.ContainsKey(effect)) {
				effectControllers[effect].Add(controller);
			} else {
				// A controller registered twice appears twice and is enabled twice.
				effectControllers.Add(effect, new List<AbstractWeatherEffectController>{controller});
			}
		}
		
		public static void DeregisterEffectController( WeatherEffect effect, AbstractWeatherEffectController controller ) {
			if(effectControllers.ContainsKey(effect)) {
				effectControllers[effect].Remove(controller);
				
				if(effectControllers[effect].Count == 0) {
					effectControllers.Remove(effect);
				}
			}
		}
		
		private static IList<WeatherEffect> GetQuestWeatherEffects( Mission quest ) {
			List<WeatherEffect> weatherEffects = new List<WeatherEffect>();
			
			if(quest.MissionSpecifics.ContainsKey("weather")) {				
				System.Collections.ArrayList weatherEffectsData = quest.MissionSpecifics["weather"] as System.Collections.ArrayList;
				
				// Each entry must be a known effect id; an unknown one throws from
				// GetWeatherEffect.
				foreach(string weatherEffectsDatum in weatherEffectsData) {
					weatherEffects.Add(WeatherEffect.GetWeatherEffect(weatherEffectsDatum));
				}
			}
			
			return weatherEffects;
		}
	}
}
