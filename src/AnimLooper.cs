/*
 * Rewinds the attached Animation component to its start when ResetAnimation is called.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimLooper : MonoBehaviour {

	public void ResetAnimation () {
		animation.Rewind();
	}
}
