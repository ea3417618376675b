using UnityEngine;

/// <summary>
/// HUD gauge with the ball's energy as a bar at the top centre; a new run and every respawn fill
/// it again.
/// </summary>
[System.Serializable]
public class Energy : MenuOption {

	public Texture barTexture;
	float energy = 1;

	// Logic

	public override void Awake() {
		base.Awake();
		SetY(10 * VDisplay.ppu);
		SetOriginX(-GetWidth() * VDisplay.ppu);
		SetEndX(VDisplay.width / 2 - GetWidth() * VDisplay.ppu / 2);
	}

	public virtual void Reset() {
		energy = 1;
	}

	public virtual void RestoreSpeed() {
		energy = 1;
	}

	public virtual void Update() {
		UpdateX();
	}

	public virtual void OnGUI() {
		GUI.DrawTexture(new Rect(GetX(), GetY(), GetWidth() * VDisplay.ppu * energy, GetHeight() * VDisplay.ppu), barTexture);
	}
}
