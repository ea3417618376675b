/*
 * On every enable, restarts the animation from the beginning and replays the assigned object's
 * sound.
 */
using System;
using UnityEngine;

[Serializable]
public class RunSoundAndAnimation : MonoBehaviour
{
	public GameObject soundFX;

	public RunSoundAndAnimation()
	{
	}

	public virtual void OnEnable()
	{
		animation.Rewind();
		animation.Play();
		soundFX.audio.Stop();
		soundFX.audio.Play();
	}
}
