/*
 * Keeps the object's height fixed at its starting Y plus offsetY and leaves X and Z unchanged. For
 * example, a start Y of 1.0 gives a constant Y of 0.45.
 */
using System;
using UnityEngine;

[Serializable]
public class ShadowControllerCalnonix : MonoBehaviour
{
	public float offsetY;

	private float y;

	public ShadowControllerCalnonix()
	{
		offsetY = -0.55f;
	}

	public virtual void Awake()
	{
		y = transform.position.y + offsetY;
	}

	public virtual void Update()
	{
		Vector3 position = gameObject.transform.position;
		position.y = y;
		gameObject.transform.position = position;
	}
}
