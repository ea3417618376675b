/*
 * Shows and hides the timer, energy and checkpoints widgets as a group. Enter and Exit start each
 * widget's own transition, filtered by the show and hide flags. Update then moves to state 3 once
 * every affected widget reports Done, or is missing or skipped. Callers poll Done to learn when a
 * transition has finished.
 */
using UnityEngine;

[System.Serializable]
public class HUD : MonoBehaviour {

	static public HUD instance;
	public Timer timer;
	public Energy energy;
	public Checkpoints checkpoints;
	int state;
	bool cameraFadeAdded = false;

	/// <summary>
	/// All flags default to true; the Set...Flags methods choose which widgets later Enter and Exit
	/// calls affect.
	/// </summary>
	bool hideTimer = true;
	bool showTimer = true;
	bool hideEnergy = true;
	bool showEnergy = true;
	bool hideCheckpoints = true;
	bool showCheckpoints = true;

	// Constructor
	public HUD() {
	}

	// Logic

	public virtual void Awake() {
		instance = this;
	}

	public virtual void Start() {
		state = 3;
	}

	public virtual void OnGUI() {
	}
	
	/// <summary>
	/// States: 1 entering, 2 exiting, 3 idle; Start begins in 3.
	/// </summary>
	public virtual void Update() {
		switch (state) {

			case 1:
				bool done = (!timer || timer.Done() || !showTimer);
				done = (done && (!energy || energy.Done() || !showEnergy));
				done = (done && (!checkpoints || checkpoints.Done() || !showCheckpoints));
				if (done) state = 3;
				break;

			case 2:
				done = !timer || timer.Done() || !hideTimer;
				done = (done && (!energy || energy.Done() || !hideEnergy));
				done = (done && (!checkpoints || checkpoints.Done() || !hideCheckpoints));
				if (done) state = 3;
				break;

			case 3:
				break;
		}
	}

	public virtual void Enter() {
		if (timer && showTimer) timer.Enter();
		if (energy && showEnergy) energy.Enter();
		if (checkpoints && showCheckpoints) checkpoints.Enter();
		state = 1;
	}

	public virtual void Exit() {
		if (timer && hideTimer) timer.Exit();
		if (energy && hideEnergy) energy.Exit();
		if (checkpoints && hideCheckpoints) checkpoints.Exit();
		state = 2;
	}

	/// <summary>
	/// The camera fade is added at most once per HUD. The timer is toggled only after the game has
	/// started.
	/// </summary>
	public virtual void TogglePause() {
		if (!cameraFadeAdded) {
			iTween.CameraFadeAdd();
			cameraFadeAdded = true;
		}
		if (Game.instance.started) {
			timer.TogglePause();
		}
	}

	public virtual bool Done() {
		return state == 3;
	}

	public virtual void SetExitFlags(bool hideTimer, bool hideEnergy, bool hideCheckpoints) {
		this.hideTimer = hideTimer;
		this.hideEnergy = hideEnergy;
		this.hideCheckpoints = hideCheckpoints;
	}

	public virtual void SetEnterFlags(bool showTimer, bool showEnergy, bool showCheckpoints) {
		this.showTimer = showTimer;
		this.showEnergy = showEnergy;
		this.showCheckpoints = showCheckpoints;
	}

}
