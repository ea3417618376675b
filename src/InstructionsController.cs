/*
 * Runs the two-step tutorial, and only on level 1. State 0 prints the first tip. States 1 and 3
 * fade the highlight material in and out, with a wait in state 2. States 4 to 7 do the same for
 * the second tip, with a wait in state 6. State 8 hides everything. Waits in states 2 and 6 end
 * only when an InstructionsTrigger calls NextState. Completion, timeout, restart or exit resets to
 * state 0, so the tutorial replays from the first tip.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class InstructionsController : MonoBehaviour {

	public GameObject cam;
	public GameObject anim1;
	public GameObject anim2;
	public InstructionsTrigger trigger1;
	public InstructionsTrigger trigger2;
	public Teletype2 teletype;
	public Material material;
	float alphaDuration = 1f;
	int state;
	float st;
	float alpha;

	public virtual void Awake() {
	}

	public virtual void SetText(string id) {
		var a = new Array();
		// Each tip is four text lines looked up as id_1 to id_4.
		a.Add(Strings.instance.Get(id + "_1"));
		a.Add(Strings.instance.Get(id + "_2"));
		a.Add(Strings.instance.Get(id + "_3"));
		a.Add(Strings.instance.Get(id + "_4"));
		teletype.SetText(a);
	}

	public virtual void Start() {
		if (GameStatus.instance.currentLevel != 1) gameObject.SetActive(false);
	}

		/// <summary>
		/// Ignored in any state but the two waits, so early or repeated trigger calls do nothing.
		/// </summary>
		public virtual void NextState() {
			switch (state) {

				case 2:
					st = Time.time;
					state = 3;
					break;

				case 6:
					st = Time.time;
					state = 7;
					break;

			}
		}

	public virtual void Update() {
		if (Game.instance.flyby) return;
		if (!Game.instance.started) {
			if (Game.instance.restarting)
				cam.gameObject.SetActive(false);
		} else if (Game.instance.paused) {
			cam.gameObject.SetActive(false);
		} else if (Game.instance.levelCompleted || Game.instance.timedOut) {
			cam.gameObject.SetActive(false);
			anim2.SetActive(false);
			teletype.hideText = true;
			state = 0;
		} else if (Game.instance.restarting || Game.instance.exiting) {
			cam.gameObject.SetActive(false);
			anim2.SetActive(false);
			teletype.hideText = true;
			state = 0;
		} else {
			if (state != 8) cam.gameObject.SetActive(true);
			var innerColor = material.GetColor("_InnerColor");
			var outlineColor = material.GetColor("_OutlineColor");
			var t = 0f;
			switch (state) {
				case 0:
					// Clearing the triggers' done flags lets them fire again when the tutorial
					// restarts.
					trigger1.done = false;
					trigger2.done = false;
					st = Time.time;
					teletype.gameObject.SetActive(true);
					teletype.hideText = false;
					SetText("TIP1");
					teletype.Print();
					alpha = 0;
					innerColor.a = alpha;
					material.SetColor("_InnerColor", innerColor);
					outlineColor.a = alpha;
					material.SetColor("_OutlineColor", outlineColor);
					state = 1;
					break;
				case 1:
					// The inactivity pause is kept off while the player reads; InactivityTrigger
					// turns it back on.
					Inactivity.instance.enabled = false;
					cam.gameObject.SetActive(true);
					t = Time.time - st;
					alpha = t/alphaDuration;
					// The inner alpha runs from 0.5 to 1 as the fade runs from 0 to 1, e.g. 0.4
					// gives 0.7.
					innerColor.a = 0.5f + alpha/2;
					material.SetColor("_InnerColor", innerColor);
					outlineColor.a = alpha;
					material.SetColor("_OutlineColor", outlineColor);
					anim1.SetActive(true);
					if (alpha >= 1f) {
						alpha = 1f;
						state = 2;
					}
					break;
				case 3:
					t = Time.time - st;
					alpha = 1f - t/alphaDuration;
					innerColor.a = 0.5f + alpha/2;
					material.SetColor("_InnerColor", innerColor);
					outlineColor.a = alpha;
					material.SetColor("_OutlineColor", outlineColor);
					if (alpha <= 0) {
						anim1.SetActive(false);
						alpha = 0;
						st = Time.time;
						SetText("TIP2");
						teletype.Print();
						Inactivity.instance.enabled = false;
						state = 4;
					}
					break;
				// A half-second gap between the second tip's text and its fade-in.
				case 4:
					t = Time.time - st;
					if (t >= 0.5f) {
					      st = Time.time;
					      state = 5;
					}
					break;
				case 5:
					t = Time.time - st;
					alpha = t/alphaDuration;
					innerColor.a = 0.5f + alpha/2;
					material.SetColor("_InnerColor", innerColor);
					outlineColor.a = alpha;
					material.SetColor("_OutlineColor", outlineColor);
					anim2.SetActive(true);
					if (alpha >= 1f) {
						alpha = 1f;
						state = 6;
					}
					break;
				case 7:
					t = Time.time - st;
					alpha = 1f - t/alphaDuration;
					innerColor.a = 0.5f + alpha/2;
					material.SetColor("_InnerColor", innerColor);
					outlineColor.a = alpha;
					material.SetColor("_OutlineColor", outlineColor);
					if (alpha <= 0) {
						alpha = 0;
						st = Time.time;
						state = 8;
					}
					break;
				// Repeats every frame: restores full material alpha and keeps everything hidden;
				// the state 8 check above stops the camera from reappearing.
				case 8:
					teletype.gameObject.SetActive(false);
					anim2.SetActive(false);
					cam.gameObject.SetActive(false);
					innerColor.a = 1f;
					material.SetColor("_InnerColor", innerColor);
					outlineColor.a = 1f;
					material.SetColor("_OutlineColor", outlineColor);
					break;
			}
		}
	}

}
