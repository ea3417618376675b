/*
 * Keeps the most recently awakened instance in a static field so other code can reach it.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioController : MonoBehaviour {
	
	[NonSerialized]
	public static AudioController instance;

	public void Awake () {
		instance = this;
	}
}
