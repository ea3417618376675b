/*
 * On enable, plays the animation and, if a ball is assigned, moves its Seguiralnotix component
 * back to its start position.
 */
using System;
using UnityEngine;

[Serializable]
public class RestauraBola : MonoBehaviour
{
	public GameObject bola;

	public RestauraBola()
	{
	}

	public virtual void OnEnable()
	{
		animation.Play();
		if (!bola)
		{
			return;
		}
		Seguiralnotix seguiralnotix = bola.GetComponent<Seguiralnotix>();
		if (seguiralnotix)
		{
			seguiralnotix.Reset();
		}
	}
}
