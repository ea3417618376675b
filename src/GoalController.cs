/*
 * Ends a level when the player's ball enters the goal trigger, unless the game has timed out, the
 * player is dying, or the level is already complete. On entry it records the old and new times in
 * GameStatus, pauses the timer, shows the completion limbo menu, hides the HUD parts and starts
 * particles. Update then pulls the ball to the goal for one second and hands over to the completed
 * menu.
 */
using Leap;
using UnityEngine;

[System.Serializable]
public class GoalController : MonoBehaviour {

	static public GoalController instance;
	public float time = 2f;
	public GameObject particles;
	public GameObject border;
	GameObject player;
	float startTime;
	int state;
	Vector3 p0;

	// Constructor
	public GoalController() {
	}

	// Logic

	public virtual void Awake() {
		instance = this;
		player = PlayerController.instance.Target();
		state = 0;
	}

	public virtual void Start() {
	}

	/// <summary>
	/// States: 0 idle, 1 pulling toward the goal, 2 stopping the ball and opening the completed
	/// menu once before returning to 0.
	/// </summary>
	public virtual void Update() {
			switch (state) {

				case 0:
					break;
				
				case 1: // Pull to the spot
					p0 = transform.position;
					var v = player.transform.position;
					// The target keeps the player's height, so the pull is horizontal only.
					p0.y = v.y;
					var v2 = p0 - v;
					var magnitude = v2.magnitude;
					player.rigidbody.AddForce(5000*v2/magnitude*magnitude);
					// Velocity is cleared every frame of the pull.
					player.rigidbody.velocity = Vector3.zero;
					var t = Time.time - startTime;
					if (t >= 1) {
						state = 2;
					}
					break;
				
				case 2:
					player.rigidbody.Sleep();
					player.rigidbody.velocity = Vector3.zero;
					MenuSystem2.instance.EnterCompleted();
					state = 0;
					break;

			}
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (Game.instance.timedOut || PlayerController.instance.Dying() || Game.instance.levelCompleted) return;
		if (other.gameObject == player) {
			// Completed
			Game.instance.SetLevelCompleted();
			HUD.instance.timer.SetPaused(true);
			var gs = GameStatus.instance;
			var s = gs.GetStatusForLevelNumber(gs.currentLevel);
			gs.oldBestTime = s.time;
			gs.currentStatus.time = HUD.instance.timer.GetPlayerTime();
			MenuSystem2.instance.EnterCompletedLimbo();
			state = 1;
			particles.SetActive(true);
			((ParticleSystem) particles.GetComponent(typeof(ParticleSystem))).Play();
			startTime = Time.time;
			border.animation.Stop();
			border.renderer.material.color = Color.green;
			HUD.instance.energy.Exit();
			HUD.instance.checkpoints.Exit();
			HUD.instance.timer.Exit();
		}
	}

	/// <summary>
	/// Hides the particles and restarts the border animation after a completion.
	/// </summary>
	public virtual void ResetState() {
		particles.SetActive(false);
		border.animation.Play();
	}

}
