/*
 * Re-enables the inactivity pause when the ball enters, and restarts its count from that moment.
 */
using UnityEngine;

[System.Serializable]
public class InactivityTrigger : MonoBehaviour {

	public GameObject ball;

	// Constructor
	public InactivityTrigger() {
	}

	// Logic

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject != ball) return;
		Inactivity.instance.enabled = true;
		Inactivity.instance.ResetTime();
	}

}
