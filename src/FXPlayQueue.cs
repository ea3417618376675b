using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Starts at most one queued source per frame, in the order they were added.
/// </summary>
public class FXPlayQueue : MonoBehaviour {

	public static FXPlayQueue instance;

	Array audios;

	public void Awake() {
		instance = this;
		audios = new Array();
	}
	
	public void Update() {
		if (audios.length > 0) {
			// A source destroyed while waiting in the queue is skipped.
			var source = audios[0] as AudioSource;
			if (source) source.Play();
			audios.Shift();
		}
	}
	
	public void AddAudioSource(AudioSource a) {
		audios.push(a);
	}
}
