using UnityEngine;

/// <summary>
/// A checkpoint: the ball's first pass in a run counts it and makes it the restart point.
/// </summary>
[System.Serializable]
public class CheckPointController : MonoBehaviour {

	GameObject player;
	bool passed;

	// Logic

	public virtual void Awake() {
		player = PlayerController.instance.Target();
	}

	public virtual void Start() {
		LevelReset.instance.AddObject(gameObject);
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (passed || other.gameObject != player) return;
		passed = true;
		GameStatus.instance.currentStatus.checkpoints++;
		PlayerController.instance.SetRestartPosition(transform.position);
		PlayerController.instance.SetRestartAngles(CameraController2.instance.CamRef().transform.eulerAngles);
	}

	public virtual void ResetState() {
		passed = false;
	}
}
