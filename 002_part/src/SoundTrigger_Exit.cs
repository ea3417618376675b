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
		// Any object leaving plays the sound; the assigned object is not checked.
		gameObject.audio.Play();
	}
}
