/*
 * Stores one object's data for the area system: an exclusion flag and the bitmask of areas it
 * overlaps.
 */
using System;
using UnityEngine;

[Serializable]
public class AreaItem : MonoBehaviour {
	
	public bool excluded;
	
	public int mask;
}
