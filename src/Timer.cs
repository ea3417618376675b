using UnityEngine;

/// <summary>
/// HUD gauge with the time left, at the top left. It counts down only while the run is playing,
/// starts the danger music under dangerTime and times the level out at zero. It doubles as the
/// pause button: a click on it, or the P key, pauses and resumes.
/// </summary>
[System.Serializable]
public class Timer : MenuOption {

	public AudioClip pauseAudio;
	public Texture buttonTexture;
	float maxTime;
	float dangerTime;
	float timeLeft;
	bool paused = true;
	GUIStyle style;

	// Logic

	public override void Awake() {
		base.Awake();
		style = new GUIStyle();
		style.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "42" : "84")) as Font;
		style.normal.textColor = Color.white;
		SetY(10 * VDisplay.ppu);
		SetOriginX(-GetWidth() * VDisplay.ppu);
		SetEndX(10 * VDisplay.ppu);
	}

	public virtual void Reset(float maxTime, float dangerTime) {
		this.maxTime = maxTime;
		this.dangerTime = dangerTime;
		timeLeft = maxTime;
	}

	public virtual void SetPaused(bool paused) {
		this.paused = paused;
	}

	public virtual void TogglePause() {
		paused = !paused;
	}

	/// <summary>
	/// The time used so far in this run.
	/// </summary>
	public virtual float GetPlayerTime() {
		return maxTime - timeLeft;
	}

	public virtual Rect GetButtonRect() {
		return new Rect(GetEndX(), GetY(), GetWidth() * VDisplay.ppu, GetHeight() * VDisplay.ppu);
	}

	public virtual void Update() {
		UpdateX();
		Game game = Game.instance;
		if (paused || !game.started || game.timedOut || game.levelCompleted) return;
		timeLeft -= Time.deltaTime;
		// The danger music starts once; PlayingDanger stays true until other music is played.
		if (timeLeft <= dangerTime && !MusicController.instance.PlayingDanger())
			MusicController.instance.PlayDanger();
		if (timeLeft <= 0) {
			timeLeft = 0;
			paused = true;
			game.SetTimedOut();
		}
	}

	public virtual void OnGUI() {
		Event e = Event.current;
		Rect rect = GetButtonRect();
		bool pressed = (e.type == EventType.KeyUp && e.keyCode == KeyCode.P) ||
			(e.type == EventType.MouseUp && rect.Contains(e.mousePosition));
		if (pressed && !Game.instance.timedOut && !Game.instance.levelCompleted && !Game.instance.exiting) {
			FXController.PlayFX(pauseAudio);
			Game.instance.TogglePause();
		}
		rect.x = GetX();
		GUI.DrawTexture(rect, buttonTexture);
		string text = Utilities.PreciseRaceTimeToString(timeLeft);
		GUI.Label(rect, text.Substring(0, text.Length - 1), style);
	}
}
