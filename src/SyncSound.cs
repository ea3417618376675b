/*
 * Plays this object's sound at a random pitch around 1 unless the game has timed out; for example,
 * pitchFactor 0.2 gives pitches from 0.9 to 1.1. An fx setting of 1 mutes it.
 */
using System;
using UnityEngine;

[Serializable]
public class SyncSound : MonoBehaviour
{
	public float pitchFactor;

	public SyncSound()
	{
	}

	public virtual void sonidoPlay()
	{
		gameObject.audio.mute = Preferences.instance.fx == 1;
		if (!Game.instance.timedOut)
		{
			gameObject.audio.pitch = 1f + pitchFactor * (UnityEngine.Random.value - 0.5f);
			gameObject.audio.Play();
		}
	}
}
