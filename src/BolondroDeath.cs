using UnityEngine;

/// <summary>
/// The ball's death effect. It registers itself, and the ball's trail, with the player, and stays
/// hidden until the ball explodes.
/// </summary>
[System.Serializable]
public class BolondroDeath : MonoBehaviour {

	public GameObject explosion;
	public GameObject trail;

	// Logic

	public virtual void Awake() {
		PlayerController.instance.SetDyingTarget(this);
		PlayerController.instance.SetTrail(trail);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the explosion where the ball is, with its sound; the player respawns while this is
	/// shown.
	/// </summary>
	public virtual void Explode() {
		transform.position = PlayerController.instance.Target().transform.position;
		gameObject.SetActive(true);
		explosion.particleEmitter.emit = true;
		trail.SetActive(false);
		BallFXController.instance.PlayExplosion();
	}
}
