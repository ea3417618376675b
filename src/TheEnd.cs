using UnityEngine;

/// <summary>
/// End scene: scrolls the credits from Resources; Escape, or EXIT in the end menu, fades out and
/// goes back to the title menu.
/// </summary>
[System.Serializable]
public class TheEnd : MonoBehaviour {

	public string textFile = "Credits";
	[HideInInspector] public bool escapeKeyPressed;
	ScrollText scrollText;
	int state;
	float st;

	// Logic

	public virtual void Start() {
		scrollText = ScrollText.NewInstance();
		scrollText.LoadText(textFile);
		iTween.CameraFadeAdd();
		state = 0;
	}

	public virtual void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) escapeKeyPressed = true;
		scrollText.Scroll();
		switch (state) {
			case 0:
				if (escapeKeyPressed) {
					Game.instance.FadeToBlack();
					st = Time.realtimeSinceStartup;
					state = 1;
				}
				break;
			case 1:
				// Waits a second, past the half-second fade, before the menu loads.
				if (Time.realtimeSinceStartup - st >= 1) {
					Game.instance.ReloadMenu();
					state = 2;
				}
				break;
		}
	}

	public virtual void OnGUI() {
		scrollText.DrawText();
	}
}
