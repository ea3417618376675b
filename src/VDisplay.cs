using UnityEngine;

/// <summary>
/// Display service: the screen size in pixels, pixels per unit (2 on retina, else 1), and the
/// finger on touch screens in GUI coordinates (y down).
/// </summary>
[System.Serializable]
public class VDisplay : MonoBehaviour {

	static public VDisplay instance;
	static public float width;
	static public float height;
	static public int ppu = 1;
	static public bool retina;
	static public Vector2 currentPosition;
	static bool fingerDown;
	static bool fingerWasDown;

	public virtual void Awake() {
		DontDestroyOnLoad(this);
		instance = this;
		width = Screen.width;
		height = Screen.height;
		// Screens wider than 2048 pixels are retina and use the double-size art.
		retina = Screen.width > 2048;
		ppu = retina ? 2 : 1;
		Debug.Log("VDisplay initialized");
	}

	public virtual void Update() {
		fingerWasDown = fingerDown;
		fingerDown = Input.touchCount > 0;
		if (fingerDown) {
			currentPosition.x = Input.touches[0].position.x;
			currentPosition.y = height - Input.touches[0].position.y;
		}
	}

	public static bool FingerDown() {
		return fingerDown;
	}

	public static bool FingerJustDown() {
		return fingerDown && !fingerWasDown;
	}

	public static bool FingerJustUp() {
		return !fingerDown && fingerWasDown;
	}

	/// <summary>
	/// Clears the finger history so the same touch does not act twice.
	/// </summary>
	public static void Reset() {
		fingerDown = false;
		fingerWasDown = false;
	}
}
