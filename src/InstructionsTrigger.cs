/*
 * Moves the tutorial on once when the ball enters; InstructionsController clears done whenever the
 * tutorial restarts.
 */
using UnityEngine;

[System.Serializable]
public class InstructionsTrigger : MonoBehaviour {

	public GameObject ball;
	public InstructionsController instructions;
	[HideInInspector] public bool done;

	// Constructor
	public InstructionsTrigger() {
	}

	// Logic

	public virtual void OnTriggerEnter(Collider other) {
		if (done) return;
		if (other.gameObject != ball) return; 
		done = true;
		instructions.NextState();
	}

}
