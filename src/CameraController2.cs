using UnityEngine;

/// <summary>
/// Pivot that keeps the camera, its child, on the ball; turning it turns the camera about the
/// ball.
/// </summary>
[System.Serializable]
public class CameraController2 : MonoBehaviour {

	static public CameraController2 instance;

	// Logic

	public virtual void Awake() {
		instance = this;
	}

	public virtual GameObject CamRef() {
		return gameObject;
	}

	public virtual void LateUpdate() {
		transform.position = PlayerController.instance.Target().transform.position;
	}
}
