/*
 * Turns on every child at start. Each frame it shows the camera during an unpaused flyby, and
 * hides both the camera and the overlay once starting.
 */
using UnityEngine;

public class FlybyOverlayController : MonoBehaviour {
	public GameObject cam;
	
	public void Start() {
		foreach (Transform t in transform)
			t.gameObject.SetActive(true);
	}

	public void Update() {
		if (Game.instance.exiting)
			cam.gameObject.SetActive(false);
		else if (Game.instance.flyby)
			cam.gameObject.SetActive(!Game.instance.paused);
		else if (Game.instance.starting) {
			this.gameObject.SetActive(false);
			cam.gameObject.SetActive(false);
		}
	}
}
