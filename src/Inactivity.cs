/*
 * Measures seconds since the last Leap or mouse input and pauses the game once that exceeds three
 * seconds. This happens only while the game is started and not paused, timed out or completed.
 */
using UnityEngine;

[System.Serializable]
public class Inactivity : MonoBehaviour {

	static public Inactivity instance;
	[HideInInspector] public float time;
	float pauseThreshold = 3f;
	float st;

	// Constructor
	public Inactivity() {
	}

	// Logic

	public virtual void Awake() {
		instance = this;
		ResetTime();
	}

	public virtual void ResetTime() {
		st = Time.time;
		time = 0;
	}

	public virtual void Update() {
		if (LeapMouse.instance && LeapMouse.instance.enabled && LeapMouse.instance.inactivityTime == 0) {
			ResetTime();
		}
		if (Mouse.instance.timeWithoutMovement == 0) {
			ResetTime();
		}
		time = Time.time - st;
		// Time keeps counting outside active play, but pausing is only checked during it.
		if (!Game.instance.started || Game.instance.paused || Game.instance.timedOut || Game.instance.levelCompleted) return;
		if (time > pauseThreshold) {
			ResetTime();
			Game.instance.TogglePause();
		}
	}

}
