/*
 * Records the object's position in Awake and moves the object back there whenever Reset is called.
 */
using System;
using UnityEngine;

[Serializable]
public class Seguiralnotix : MonoBehaviour
{
	private Vector3 startPosition;

	public Seguiralnotix()
	{
		startPosition = new Vector3(0f, 0f, 0f);
	}

	public virtual void Awake()
	{
		startPosition = transform.position;
	}

	public virtual void Reset()
	{
		transform.position = startPosition;
	}
}
