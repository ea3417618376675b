using UnityEngine;

/// <summary>
/// Shared helpers for encoding, colours, easing and race time text.
/// </summary>
[System.Serializable]
public class Utilities : MonoBehaviour {

	/// <summary>
	/// Eight digits: the whole part in four, then the hundredths in four, so 12.34 gives
	/// "00120034", as LevelStatus reads it back.
	/// </summary>
	public static string EncodeUFloatAsString(float f) {
		int hundredths = Mathf.RoundToInt(f * 100);
		return ("" + (hundredths / 100)).PadLeft(4, "0"[0]) + ("" + (hundredths % 100)).PadLeft(4, "0"[0]);
	}

	public static Vector3 Vector3CloneOf(Vector3 v) {
		return new Vector3(v.x, v.y, v.z);
	}

	/// <summary>
	/// Quadratic ease out from start by change over duration.
	/// </summary>
	public static float EaseOutQuad(float start, float change, float time, float duration) {
		time /= duration;
		return -change * time * (time - 2) + start;
	}

	/// <summary>
	/// A colour from 0-255 components, fully opaque.
	/// </summary>
	public static Color NewColorRGB(int r, int g, int b) {
		return new Color(r / 255f, g / 255f, b / 255f, 1);
	}

	/// <summary>
	/// Whole seconds, a double quote, then two-digit hundredths: 35.3 gives 35"30.
	/// </summary>
	public static string PreciseRaceTimeToString(float seconds) {
		int hundredths = Mathf.RoundToInt(seconds * 100);
		return (hundredths / 100) + "\"" + ("" + (hundredths % 100)).PadLeft(2, "0"[0]);
	}
}
