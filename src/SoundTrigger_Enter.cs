/*
 * Plays this object's sound whenever the assigned object enters its trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundTrigger_Enter : MonoBehaviour
{
	public GameObject disparador;

	public SoundTrigger_Enter()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == disparador)
		{
			gameObject.audio.Play();
		}
	}
}
