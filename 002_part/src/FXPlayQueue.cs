using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Starts at most one queued source per frame, in the order they were added.
/// </summary>
public class FXPlayQueue : MonoBehaviour {

	public static FXPlayQueue instance;

	Array audios;

	public void Awake() {
		instance = this as FXPlayQueue;
		audios = new Array();
	}
	
	public void Update() {
		if (audios.length > 0) {
			// A source destroyed while waiting in the queue is not checked for before Play is
			// called.
			var source = audios[0] as AudioSource;
			source.Play();
			audios.Shift();
		}
	}
	
	public void AddAudioSource(AudioSource a) {
		audios.push(a);
	}
}
