using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RuedaConfig : MonoBehaviour
{
	public RuedaConfig()
	{
	}

	public virtual void Awake()
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animation);
		while (enumerator.MoveNext())
		{
			AnimationState animationState = (AnimationState)enumerator.Current;
			// Every animation clip on this object plays at three times normal speed.
			animationState.speed = 3f;
		}
	}
}
