/*
 * Keeps a static registry of audio sources so that sound effects can be muted, paused and resumed
 * together, and plays trigger-driven and one-shot clips. Each instance registers its own
 * AudioSource in Awake. It plays that source when the player enters its trigger, either once until
 * ResetState or on every entry. PauseAll marks each source it pauses by setting
 * ignoreListenerVolume, and PlayAll resumes only the marked sources and clears the mark, so the
 * two calls work as a pair.
 */
using UnityEngine;
using UnityScript.Lang;

public class FXController : MonoBehaviour {

	public bool playOnFirstTrigger;
	public bool playOnEveryTrigger;
	
	/// <summary>
	/// Single shared source, created on first use by PlayGameFX; a new clip replaces whatever it
	/// was playing.
	/// </summary>
	public static AudioSource gamefxAudio;
	public static AudioSource fxAudio;
	
	public static Array sources = new Array();
	public static Array playQueue = new Array();
	bool playedOnFirstTrigger;
	
	GameObject player;
	
	public void Awake() {
		// The player is cached only if PlayerController exists at Awake; otherwise triggers
		// compare against null.
		if (PlayerController.instance)
			player = PlayerController.instance.Target();
		if (gameObject.audio) {
			sources.push(gameObject.audio);
			gameObject.audio.mute = (Preferences.instance.fx == 1);
		}
	}

	public void Start() {
		if (LevelReset.instance)
			LevelReset.instance.AddObject(gameObject);
	}
	
	public static void PlayGameFX(AudioClip clip, float volume) {
		if (!gamefxAudio) {
			GameObject go = new GameObject("One shot audio");
			go.hideFlags = HideFlags.HideInHierarchy;
			gamefxAudio = go.AddComponent(typeof(AudioSource)) as AudioSource;
			sources.push(gamefxAudio);
		}
		gamefxAudio.mute = (Preferences.instance.fx == 1 || Game.instance.timedOut || !Game.instance.started);
		gamefxAudio.clip = clip;
		gamefxAudio.volume = volume;
		gamefxAudio.minDistance = 10;
		gamefxAudio.Play();
	}
	public static void PlayGameFX(AudioClip clip) {
		PlayGameFX(clip, 1.0f);
	}

	public static void PlayFX(AudioClip clip) {
		// Each call creates a separate hidden object that is never added to sources, so MuteAll,
		// PauseAll and ConfigureAll never reach it.
		GameObject go = new GameObject("One shot audio");
		go.hideFlags = HideFlags.HideInHierarchy;
		AudioSource source = go.AddComponent(typeof(AudioSource)) as AudioSource;
		source.clip = clip;
		source.volume = 1.0f;
		source.minDistance = 10;		
		source.mute = (Preferences.instance.fx == 1);
		source.panLevel = 0.0f; // Turn Spatial blend to 2D.
		source.Play();
	}
	
	public void OnTriggerEnter(Collider other) {
		if (other.gameObject != player) return;
		
		// The once-only flag is set even when the game state stopped the sound from playing.
		if (playOnFirstTrigger && !playedOnFirstTrigger) {
			if (Game.instance.started && !Game.instance.timedOut && gameObject.audio) gameObject.audio.Play();
			playedOnFirstTrigger = true;
		}
		else if (playOnEveryTrigger && Game.instance.started && !Game.instance.timedOut && !Game.instance.levelCompleted && gameObject.audio) {
			gameObject.audio.Play();
		}
	}
	
	public void OnDestroy() {
		if (gameObject.audio) gameObject.audio.Stop();
	}
	
	public static void ConfigureAll() {
		// Destroyed sources are removed here, and i-- makes the element shifted into slot i get
		// checked too.
		for (int i=0; i < sources.length; i++) {
			var src = sources[i] as AudioSource;
			if (src)
				src.mute = (Preferences.instance.fx == 1);
			else {
				sources.RemoveAt(i);
				i--;
			}
		}
	}
	
	public static void MuteAll() {
		for (int i=0; i < sources.length; i++) {
			var src = sources[i] as AudioSource;
			if (src) src.mute = true;
		}
	}
	
	public static void UnMuteAll() {
		for (int i=0; i < sources.length; i++) {
			var src = sources[i] as AudioSource;
			if (src) src.mute = (Preferences.instance.fx == 1);
		}		
	}
	
	public static void PauseAll() {
		for (int i=0; i < sources.length; i++) {
			var src = sources[i] as AudioSource;
			if (src && src.isPlaying) {
				src.Pause();
				// Reuses ignoreListenerVolume as a marker so PlayAll resumes only what was paused
				// here.
				src.ignoreListenerVolume = true;
			}
		}		
	}
	
	public static void PlayAll() {
		for (int i=0; i < sources.length; i++) {
			var src = sources[i] as AudioSource;
			if (src && src.ignoreListenerVolume) {
				src.Play();
				src.ignoreListenerVolume = false;
			}
		}
	}
	
	public void ResetState() {
		playedOnFirstTrigger = false;
	}
	
	public void AddAudioSource(AudioSource a) {
		sources.push(a);
	}
}
