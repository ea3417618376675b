/*
 * Turns its GameObject on or off once in Awake, using whichever per-platform flag matches the
 * running target; every flag defaults to true.
 */
using System;
using UnityEngine;

[Serializable]
public class ActiveOnTarget : MonoBehaviour {
	
	public bool mac = true;
	public bool macRetina = true;
	public bool iPhone4 = true;
	public bool iPad2 = true;
	public bool iPad3 = true;
	public bool windows = true;
	public bool android = true;
	
	public void Awake () {
		// Retina checks come before the plain Mac and iPad ones. When the component is disabled or
		// no platform matches, the active state is left unchanged.
		if (enabled)
			if (Platform.mac && VDisplay.retina)
				gameObject.SetActive(macRetina);
			else if (Platform.mac)
				gameObject.SetActive(mac);
			else if (Platform.iPhone)
				gameObject.SetActive(iPhone4);
			else if (Platform.iPad && VDisplay.retina)
				gameObject.SetActive(iPad3);
			else if (Platform.iPad)
				gameObject.SetActive(iPad2);
			else if (Platform.windows)
				gameObject.SetActive(windows);
			else if (Platform.android)
				gameObject.SetActive(android);
	}
}
