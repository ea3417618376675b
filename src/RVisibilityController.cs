/*
 * Hides its renderer when it leaves the trigger of the assigned area object and shows it again on
 * re-entry.
 */
using System;
using UnityEngine;

[Serializable]
public class RVisibilityController : MonoBehaviour {

	public GameObject area;

	public void OnTriggerExit (Collider other) {
		Debug.Log ("djsklfhskjfjhsd");
		if (area && other == area.collider)
			gameObject.renderer.enabled = false;
	}

	public void OnTriggerEnter (Collider other) {
		if (other == area.collider)
			gameObject.renderer.enabled = true;
	}
}
