/*
 * Uses the same platform choice as ActiveOnTarget, but SetActiveRecursively applies the chosen
 * flag to the GameObject and its descendants.
 */
using System;
using UnityEngine;

[Serializable]
public class ActiveRecursivelyOnTarget : MonoBehaviour {

	public bool mac = true;
	public bool macRetina = true;
	public bool iPhone4 = true;
	public bool iPad2 = true;
	public bool iPad3 = true;
	public bool windows = true;
	public bool android = true;

	public void Awake () {
		if (enabled)
			if (Platform.mac && VDisplay.retina)
				SetActiveRecursively(gameObject.transform, macRetina);
			else if (Platform.mac)
				SetActiveRecursively(gameObject.transform, mac);
			else if (Platform.iPhone)
				SetActiveRecursively(gameObject.transform, iPhone4);
			else if (Platform.iPad && VDisplay.retina)
				SetActiveRecursively(gameObject.transform, iPad3);
			else if (Platform.iPad)
				SetActiveRecursively(gameObject.transform, iPad2);
			else if (Platform.windows)
				SetActiveRecursively(gameObject.transform, windows);
			else if (Platform.android)
				SetActiveRecursively(gameObject.transform, android);
	}
		
	/// <summary>
	/// Sets the parent first, then walks its direct children through Transform enumeration and
	/// recurses into each child that qualifies.
	/// </summary>
	public void SetActiveRecursively (Transform parent, bool active_p) {
		parent.gameObject.SetActive(active_p);
		
		Transform b;
		foreach (System.Object ta in parent) {
		
			b = ta as Transform;
			
			// A child is visited only if it is active in the hierarchy after the parent's change.
			// Deactivating the parent makes every child inactive in the hierarchy, so the
			// recursion goes deeper only when activating, and then only into children whose own
			// active flag is set.
			if (b.gameObject && b.gameObject.activeInHierarchy) {
				SetActiveRecursively(b, active_p);
				b.gameObject.SetActive(active_p);
			}
		}
	}

}
