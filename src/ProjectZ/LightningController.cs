/*
 * Drives a lightning flash. Enabling it activates the object, starts a light cycle that alternates
 * on and off phases, and starts a repeating thunder sound. During an on phase, Update flickers the
 * light. Pause and resume switch the component off and on.
 */
using System.Collections;
using UnityEngine;

namespace Cynora.ProjectZ {
	public class LightningController : AbstractWeatherEffectController {
		public AudioClip[] extinguishSounds;
		private Light light;
		private AudioSource audio;
		private bool disableLight;
	
		private void Start () {
			light = GetComponent<Light>();
			audio = GetComponent<AudioSource>();
		}
		
		public override WeatherEffect Effect {
			get { return WeatherEffect.Lightning; }
		}
		
		public override void EnableEffect() {
			if( QualitySettings.GetQualityLevel() >= (int) QualityLevel.Simple ) {
				// do visual update
				gameObject.SetActive( true );
				// visual appearance of lightning event 
				EnableLight();
				// sound appearance of lightning event
				StartCoroutine ( PlayAudioClip( 3.0f ) );
			}
		}
		
		public override void DisableEffect() {
			gameObject.SetActive( false );
		}

		private void Update () {
			// randomly turn on/off ligh
			BlinkRandomly();
		}
		
		// method for randomly disabling light
		private void BlinkRandomly() {
			if( !disableLight ) {
				// Random.value above 0.9 gives about a one-in-ten chance per frame to flip the
				// light, so the flicker is irregular.
				if (Random.value > 0.9f) {
					// turn light on/off: for increased effect, do so randomly
					light.enabled = !light.enabled;
				}
			}
			else {
				light.enabled = false;
			}
		}
		
		// call to disable light
		private void DisableLight() {
			disableLight = true;
			Invoke( "EnableLight", 8.0f );
		}
		
		// call to enable light
		private void EnableLight() {
			disableLight = false;
			// EnableLight and DisableLight schedule each other, giving 3 s of flicker and then 8 s
			// of darkness, repeating.
			Invoke( "DisableLight", 3.0f );
		}
		
		// method for playin extinguision sounds
		private void PlaySound() {
			StartCoroutine( PlayAudioClip( 8.0f ) );
		}
		
		private IEnumerator PlayAudioClip ( float delay ) {
			//wait delay before playing sound
			yield return new WaitForSeconds ( delay ); 
			// Only the first clip is played, so the array must not be empty. Each play starts the
			// next 8 s wait, so after the first 3 s the sound repeats every 8 s.
			audio.clip = extinguishSounds[0];
			audio.Play(); 
			// after playing sound for the lightning event, play extinguise sound
			PlaySound();
		}
		
		protected override void OnGamePause () {
			base.OnGamePause();
			// Disabling the component halts the per-frame flicker in Update.
			enabled = false;
		}
		
		protected override void OnGameResume () {
			base.OnGameResume();
			enabled = true;
		}
	}
}
