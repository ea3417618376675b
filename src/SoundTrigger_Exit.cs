using System;
using UnityEngine;

[Serializable]
public class SoundTrigger_Exit : MonoBehaviour
{
	public GameObject disparador;

	public SoundTrigger_Exit()
	{
	}

	public virtual void OnTriggerExit(Collider other)
	{
		// Plays only when the assigned object leaves.
		if (other.gameObject == disparador)
			gameObject.audio.Play();
	}
}
