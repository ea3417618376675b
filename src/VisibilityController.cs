using System;
using UnityEngine;

/// <summary>
/// Placed on stub clones; shows the linked object while the stub is in view and hides it again
/// out of view. Logs an error when a stub without a linked object becomes visible or invisible.
/// </summary>
[Serializable]
public class VisibilityController : MonoBehaviour {

	public GameObject linkedObject;

	public void OnBecameVisible () {
		if (linkedObject) {
			linkedObject.SetActive(true);
			return;
		}
		
		Debug.LogError ("Visible Error : " + gameObject.name);
	}
	
	public void OnBecameInvisible () {
		if (linkedObject) {
			linkedObject.SetActive(false);
			return;
		}
		
		Debug.LogError ("Invisible Error : " + gameObject.name);
	}
}
