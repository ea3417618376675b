using UnityEngine;

/// <summary>
/// Counts down before each run, then starts it: the timer runs and the level music plays.
/// </summary>
[System.Serializable]
public class Countdown : MonoBehaviour {

	static public Countdown instance;
	public float duration = 3;
	bool counting;
	float st;
	GUIStyle style;

	// Logic

	public virtual void Awake() {
		instance = this;
		style = new GUIStyle();
		style.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "104" : "208")) as Font;
		style.normal.textColor = Color.white;
	}

	public virtual void Enter() {
		st = Time.time;
		counting = true;
	}

	public virtual void Exit() {
		counting = false;
	}

	/// <summary>
	/// Game time is used, so a pause also holds the countdown.
	/// </summary>
	public virtual void Update() {
		if (!counting || Time.time - st < duration) return;
		counting = false;
		Game.instance.started = true;
		Game.instance.starting = false;
		HUD.instance.timer.SetPaused(false);
		MusicController.instance.PlayLevel();
	}

	public virtual void OnGUI() {
		if (!counting) return;
		string text = "" + Mathf.CeilToInt(duration - (Time.time - st));
		Vector2 size = style.CalcSize(new GUIContent(text));
		GUI.Label(new Rect(VDisplay.width / 2 - size.x / 2, VDisplay.height / 2 - size.y / 2, size.x, size.y), text, style);
	}
}
