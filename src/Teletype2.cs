using UnityEngine;

/// <summary>
/// Teletype for the level 1 tips: types the lines given to SetText.
/// </summary>
[System.Serializable]
public class Teletype2 : Teletype {

	public override void Awake() {
		SetupStyle();
	}

	public override void Print() {
		Type();
	}
}
