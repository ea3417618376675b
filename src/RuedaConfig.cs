/*
 * Sets every animation state on this object to play at three times normal speed.
 */
using System;
using UnityEngine;

[Serializable]
public class RuedaConfig : MonoBehaviour
{
	public RuedaConfig()
	{
	}

	public virtual void Awake()
	{
		foreach (AnimationState animationState in animation)
		{
			animationState.speed = 3f;
		}
	}
}
