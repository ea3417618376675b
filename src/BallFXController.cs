/*
 * Plays the ball's sound effects through three AudioSources added in Awake: a looping one for
 * rolling on floor or sliding on ice, one for hits, and one for explosions. Every source is muted
 * when the fx preference is 1 or the game is timed out, not started or paused. That check runs
 * each frame and again before each play. Leaving either surface layer stops the loop.
 */
using System;
using UnityEngine;

[Serializable]
public class BallFXController : MonoBehaviour {
	
	[NonSerialized]
	public static BallFXController instance;

	public AudioClip slideClip;
	
	public AudioClip rollClip;
	
	public AudioClip hitClip;
	
	public AudioClip metalClip;
	
	public AudioClip explodeClip;
	
	public AudioClip floorHitClip;
	
	public AudioClip elevateClip;
		
	public float slideThreshold1 = 0.03f;
	public float slideThreshold2 = 1.5f;
	
	private int SUELO_LAYER = 8;
	
	private int HIELO_LAYER = 10;
	
	private AudioSource floorAudio;
	
	private AudioSource hitAudio;
	
	private AudioSource explodeAudio;
	
	private int hieloCount;
	
	private float oldv;
	
	private float oldav;

	private Vector3 oldPosition;

	
	public void Awake () {
		BallFXController.instance = this;
		
		floorAudio = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		floorAudio.volume = 0.1f;
		
		hitAudio = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		hitAudio.clip = hitClip;
		
		explodeAudio = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		explodeAudio.clip = explodeClip;
		
		explodeAudio.volume = 1;
		explodeAudio.panLevel = 0;
		
	}

	public void Update () {
		Game game = Game.instance;
		
		floorAudio.mute = (
			Preferences.instance.fx == 1 ||
			game.timedOut || !game.started || game.paused
		);
		
		hitAudio.mute = (
			Preferences.instance.fx == 1 ||
			game.timedOut || !game.started || game.paused
		);
		
		explodeAudio.mute = (
			Preferences.instance.fx == 1 ||
			game.timedOut || !game.started || game.paused
		);
	}
	
	public void OnCollisionEnter (Collision collision) {
		
		oldv = collision.relativeVelocity.magnitude;
		
		oldPosition = transform.position;
		
		oldav = transform.eulerAngles.magnitude;
	}

	public void OnCollisionStay (Collision collision) {
		
		// Both calls run on every contact frame, but each acts only when the layer matches. Floor
		// rolling plays at up to half volume; ice sliding plays at up to full volume.
		ManageRollFX(collision, rollClip, SUELO_LAYER, 0.50f, 20f);		
		ManageRollFX(collision, slideClip, HIELO_LAYER, 1.00f, 5f);

	}
	
	public void OnCollisionExit (Collision collision) {
		
		if (collision.gameObject.layer == SUELO_LAYER || collision.gameObject.layer == HIELO_LAYER)
			if (floorAudio.isPlaying)
				floorAudio.Stop();
		
	}
	
	private void ManageRollFX (Collision collision, AudioClip clip, int layerNumber, float maxVolume, float volumeDivider) {
		
		floorAudio.mute = (
			Preferences.instance.fx == 1 ||
			Game.instance.timedOut || !Game.instance.started || Game.instance.paused
		);
		
		float deltaV = collision.relativeVelocity.magnitude;
		
		if (collision.gameObject.layer == layerNumber) {	
			
			// Volume rises with relative speed. On the floor, 10 gives 10/20 = 0.5, the cap; on
			// ice, 2.5 gives 2.5/5 = 0.5.
			float vol = deltaV/volumeDivider;
			vol = vol <= maxVolume ? vol : maxVolume;
			
			// When the clip is already loaded, only the volume changes, so the loop is not
			// restarted every frame.
			if (floorAudio.clip == clip) {
				
				floorAudio.volume = vol;

				if (!floorAudio.isPlaying)
					floorAudio.Play();
				
			} else {
				
				floorAudio.Stop();
				floorAudio.clip = clip;
				floorAudio.volume = vol;
				floorAudio.loop = true;
				
				floorAudio.Play();
			}
			
			// Below a relative speed of 0.25 the loop stops, even if it was started just above.
			if (deltaV < 0.25f)
				floorAudio.Stop();
			
		}
		
	}
	
	public void PlayHit (float volume) {
		hitAudio.volume = volume;
		hitAudio.clip = hitClip;
		hitAudio.loop = false;
		
		hitAudio.mute = (
			Preferences.instance.fx == 1 ||
			Game.instance.timedOut || !Game.instance.started || Game.instance.paused
		);
		
		hitAudio.Play();

	}
	
	public void PlayHitMetal (float volume) {
		hitAudio.volume = volume;
		hitAudio.clip = metalClip;
		hitAudio.loop = false;
		
		hitAudio.mute = (
			Preferences.instance.fx == 1 ||
			Game.instance.timedOut || !Game.instance.started || Game.instance.paused
		);
		
		hitAudio.Play();
	}
	
	public void PlayFloorHit (float volume) {
		FXController.PlayGameFX(floorHitClip, volume);
	}
	
	public void PlayExplosion () {
		explodeAudio.mute = (
			Preferences.instance.fx == 1 ||
			Game.instance.timedOut || !Game.instance.started || Game.instance.paused 
		);
		
		explodeAudio.Play();
	}
}
