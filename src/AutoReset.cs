/*
 * Saves the object's starting position and rotation, then registers with LevelReset.
 * ResetComponent restores that pose and stops any rigidbody motion.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoReset : MonoBehaviour {

	private Vector3 resetPosition;
	
	private Vector3 resetRotation;
	
	public void Start () {
		resetPosition = Utilities.Vector3CloneOf(transform.position);
		resetRotation = Utilities.Vector3CloneOf(transform.eulerAngles);
		
		LevelReset.instance.AddObject(gameObject);
	}

	public void ResetComponent () {
		transform.position = resetPosition;
		transform.eulerAngles = resetRotation;
		
		if (rigidbody) {
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.Sleep();
		}
	}
}
