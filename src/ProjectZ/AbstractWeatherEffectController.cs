/*
 * Base class for one weather effect behaviour. Awake subscribes empty virtual handlers to pause,
 * mission, kill-cam and bullet-time messages and registers the instance with
 * WeatherEffectsController under its Effect; OnDestroy undoes both. Subclasses override only the
 * handlers they need and implement EnableEffect and DisableEffect, which the central controller
 * calls. An override of Awake or OnDestroy must call the base method, or the subscriptions and the
 * registration are left unpaired.
 */
using Cynora.Behaviours;
using UnityEngine;

namespace Cynora.ProjectZ {
	public abstract class AbstractWeatherEffectController : MonoBehaviour {
		
		/// <summary>
		/// Read in Awake, so an implementation must not depend on state set in Start.
		/// </summary>
		public abstract WeatherEffect Effect { get; }
		
		protected virtual void Awake() {
			// Register for game/level events
			Messenger.AddListener( "GamePaused", OnGamePause );
			Messenger.AddListener( "GameResumed", OnGameResume );
			Messenger.AddListener<Mission>( "MissionStarted", OnQuestStart );
			Messenger.AddListener<MissionEndEventArgs>( "MissionEnded", OnQuestEnd );
			Messenger.AddListener<KillCamOptions>( "KillCamStart", OnKillCamStart );
			Messenger.AddListener<KillCamOptions>( "KillCamEnd", OnKillCamEnd );
			Messenger.AddListener<BulletTimeConfig>( "BulletTimeEnabled", OnBulletTimeEnabled );
			Messenger.AddListener<BulletTimeConfig>( "BulletTimeDisabled", OnBulletTimeDisabled );
			
			// Register yourself
			WeatherEffectsController.RegisterEffectController( Effect, this );
		}
		
		public abstract void EnableEffect();
		
		public abstract void DisableEffect();
		
		// GENERAL
		protected virtual void OnQuestStart ( Mission quest ) { }
		
		protected virtual void OnQuestEnd ( MissionEndEventArgs e ) { }
		
		protected virtual void OnKillCamStart( KillCamOptions options ) { }
		
		protected virtual void OnKillCamEnd( KillCamOptions options ) { }
		
		protected virtual void OnBulletTimeEnabled( BulletTimeConfig config ) { }
		
		protected virtual void OnBulletTimeDisabled( BulletTimeConfig config ){ }
		
		protected virtual void OnGamePause () { }
		
		protected virtual void OnGameResume () { }
		
		protected virtual void OnDestroy() { 
			// Deregister yourself
			WeatherEffectsController.DeregisterEffectController( Effect, this );
			
			// Deregister for game/level events
			Messenger.RemoveListener( "GamePaused", OnGamePause );
			Messenger.RemoveListener( "GameResumed", OnGameResume );
			Messenger.RemoveListener<Mission>( "MissionStarted", OnQuestStart );
			Messenger.RemoveListener<MissionEndEventArgs>( "MissionEnded", OnQuestEnd );
			Messenger.RemoveListener<KillCamOptions>( "KillCamStart", OnKillCamStart );
			Messenger.RemoveListener<KillCamOptions>( "KillCamEnd", OnKillCamEnd );
			Messenger.RemoveListener<BulletTimeConfig>( "BulletTimeEnabled", OnBulletTimeEnabled );
			Messenger.RemoveListener<BulletTimeConfig>( "BulletTimeDisabled", OnBulletTimeDisabled );
		}
		
		/// <summary>
		/// Returns the first active child of the object named Cameras, or null if no child is
		/// active. The scene must contain an object with that name, because its transform is read
		/// without a null check.
		/// </summary>
		protected static GameObject GetSceneCamera() {
			GameObject camerasContainer = GameObject.Find( "Cameras" );
			
			for( int i = 0; i < camerasContainer.transform.childCount; i++ ) {
				GameObject cam = camerasContainer.transform.GetChild( i ).gameObject;
				
				if( cam.activeInHierarchy ) {
					return cam;
				}
			}
			
			return null;
		}
	}
}
