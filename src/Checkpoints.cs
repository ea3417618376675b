using UnityEngine;

/// <summary>
/// HUD gauge at the top right: the checkpoints reached in this run of the level's count.
/// </summary>
[System.Serializable]
public class Checkpoints : MenuOption {

	public Texture onTexture;
	public Texture offTexture;
	int count;
	GUIStyle style;

	// Logic

	public override void Awake() {
		base.Awake();
		style = new GUIStyle();
		style.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "42" : "84")) as Font;
		style.normal.textColor = Color.white;
		SetY(10 * VDisplay.ppu);
		SetOriginX(VDisplay.width * 2);
		SetEndX(VDisplay.width - (GetWidth() + 10) * VDisplay.ppu);
	}

	/// <summary>
	/// Clears the count of this run and reads the level's number of checkpoints.
	/// </summary>
	public virtual void Reset() {
		GameStatus.instance.currentStatus.checkpoints = 0;
		count = GameSettings.instance.GetSettingsForCurrentLevel().checkpoints;
	}

	public virtual void Update() {
		UpdateX();
	}

	public virtual void OnGUI() {
		int reached = GameStatus.instance.currentStatus.checkpoints;
		float size = GetHeight() * VDisplay.ppu;
		Rect rect = new Rect(GetX(), GetY(), size, size);
		for (int i = 0; i < count; i++) {
			GUI.DrawTexture(rect, i < reached ? onTexture : offTexture);
			rect.x += size;
		}
		GUI.Label(rect, reached + "/" + count, style);
	}
}
