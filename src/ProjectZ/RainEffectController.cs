/*
 * Keeps a rain effect, made of two scrolling UV layers, on the camera that shows the mission and
 * in step with game speed. When the begin-mission screen appears, the rain moves under the active
 * scene camera. Mission start returns it to its original parent, and kill cam moves it onto the
 * kill-cam camera. Bullet time and kill cam scale the scroll speeds, and pause and resume pause
 * both animations.
 */
using Cynora.Behaviours;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class RainEffectController : AbstractWeatherEffectController {
		public Transform killCamCameraTransform;
		public UVAnimation nearUVAnimation;
		public UVAnimation farUVAnimation;
		private Transform initialParent;
		
		protected override void Awake () {
			base.Awake();
			
			// Register for the screen enable event
			Messenger.AddListener<string>( "ScreenEnabled", OnUIScreenEnable );
			
			// Saved so the rain can return to its original place in the hierarchy after riding a
			// camera.
			initialParent = transform.parent;
		}
		
		public override WeatherEffect Effect {
			get { return WeatherEffect.Rain; }
		}
		
		public override void EnableEffect() {
			if( QualitySettings.GetQualityLevel() >= (int) QualityLevel.Simple ) {
				gameObject.SetActive( true );
				nearUVAnimation.gameObject.SetActive( true );
				farUVAnimation.gameObject.SetActive( true );
			}
		}
		
		public override void DisableEffect() {
			gameObject.SetActive( false );
			nearUVAnimation.gameObject.SetActive( false );
			farUVAnimation.gameObject.SetActive( false );
		}
		
		private void UpdateSpeed( float factor ) {
			// Speeds are multiplied rather than set, so every scaling must be undone by its
			// inverse. With base speed 1: bullet time at 0.5 gives 0.5. Kill cam start multiplies
			// by 2, back to 1, then by a slow-down of 0.25, giving 0.25. Kill cam end multiplies
			// by 4, back to 1.
			nearUVAnimation.scrollSpeed *= factor;
			farUVAnimation.scrollSpeed *= factor;
		}
		
		private void SetParent( Transform newParent ) {
			transform.parent = newParent;
			// Resetting the local pose puts the rain at the new parent's origin, aligned with it.
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
		
		private void OnUIScreenEnable( string screenFriendlyName ) {
			// A disabled component ignores screen changes and stays where it is.
			if( !enabled ) {
				return;
			}
			
			// Add it onto the camera
			if( ScreenCode.BeginMissionScreen.FriendlyName.Equals( screenFriendlyName ) ) {
				Transform camTransform = GetSceneCamera().transform;
				SetParent( camTransform );
			}
		}
		
		protected override void OnQuestStart ( Mission quest ) {
			base.OnQuestStart(quest);
			
			// Put it back on the effects parent
			SetParent( initialParent );
		}
		
		protected override void OnKillCamStart( KillCamOptions options ) {
			base.OnKillCamStart(options);
			
			// Undo the bullet time speed change before applying the kill cam slowdown
			BulletTimeManager bulletTimeManager = UnityPersistentSingleton<PowerupsManager>.Instance.BulletTimeManager;
			if( bulletTimeManager.IsBulletTimeEnabled ) {
				RemoveBulletTimeEffect( bulletTimeManager.BulletTimeConfig );
			}
			
			UpdateSpeed( options.slowDownFactor );
			
			// Put it on the killcam camera
			SetParent( killCamCameraTransform );
		}
		
		protected override void OnKillCamEnd( KillCamOptions options ) {
			base.OnKillCamEnd(options);
			
			// Dividing by the same slow-down factor restores the speed from before the kill-cam
			// scaling.
			UpdateSpeed( 1.0f / options.slowDownFactor );
			
			// Put it back on the effects parent
			SetParent( initialParent );
		}		
		
		protected override void OnBulletTimeEnabled( BulletTimeConfig config ) {
			ApplyBulletTimeEffect( config );
		}
		
		protected override void OnBulletTimeDisabled( BulletTimeConfig config ){
			RemoveBulletTimeEffect( config );
		}
		
		private void ApplyBulletTimeEffect( BulletTimeConfig config ) {
			// Since the UV Animations use delta time, we need to scale their speed manually during bullet time
			UpdateSpeed( config.SpeedFactor );
		}
		
		private void RemoveBulletTimeEffect( BulletTimeConfig config ) {
			UpdateSpeed( 1.0f / config.SpeedFactor );
		}
		
		protected override void OnGamePause () {
			base.OnGamePause();
			nearUVAnimation.Pause();
			farUVAnimation.Pause();
		}
		
		protected override void OnGameResume () {
			base.OnGameResume();
			nearUVAnimation.Resume();
			farUVAnimation.Resume();
		}
		
		protected override void OnDestroy() {
			base.OnDestroy();
			
			Messenger.RemoveListener<string>( "ScreenEnabled", OnUIScreenEnable );
			
			initialParent = null;
		}
	}
}
