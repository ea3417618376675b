/*
 * On Start, sets the playback speed of every state in the attached Animation to the speed field.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationSpeed : MonoBehaviour {

	public float speed = 1;
	
	public void Start () {
		
		foreach (AnimationState s in animation) {
			s.speed = speed;
		}
	}
}
