using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Types text on screen a character at a time, centred, line under line. The level start's
/// instance types the level title.
/// </summary>
[System.Serializable]
public class Teletype : MonoBehaviour {

	static public Teletype instance;
	public float charTime = 0.05f;
	[HideInInspector] public bool hideText = true;
	Array lines = new Array();
	float st;
	GUIStyle style;

	// Logic

	public virtual void Awake() {
		instance = this;
		SetupStyle();
	}

	protected void SetupStyle() {
		style = new GUIStyle();
		style.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "30" : "60")) as Font;
		style.normal.textColor = Color.white;
	}

	public virtual void SetText(Array lines) {
		this.lines = lines;
	}

	/// <summary>
	/// Types the title of the level being played.
	/// </summary>
	public virtual void Print() {
		SetText(new Array(GameSettings.instance.GetSettingsForCurrentLevel().title));
		Type();
	}

	protected void Type() {
		st = Time.realtimeSinceStartup;
		hideText = false;
	}

	public virtual void Exit() {
		hideText = true;
	}

	public virtual void OnGUI() {
		if (hideText) return;
		// Real time is used, so the text keeps typing while the game is paused.
		int chars = (int) ((Time.realtimeSinceStartup - st) / charTime);
		float y = VDisplay.height / 3;
		foreach (string line in lines) {
			string shown = line.Substring(0, Mathf.Clamp(chars, 0, line.Length));
			chars -= line.Length;
			Vector2 size = style.CalcSize(new GUIContent(line));
			GUI.Label(new Rect(VDisplay.width / 2 - size.x / 2, y, size.x, size.y), shown, style);
			y += size.y;
		}
	}
}
