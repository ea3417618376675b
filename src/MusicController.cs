/*
 * Singleton that plays music on the object's own AudioSource and a looping ambient track on a
 * second AudioSource that it adds itself. The Play methods for default, level and danger music
 * switch clips at once. PlayTimeout and PlayGoal only record a real-time start and a state. Update
 * then waits 3 s or 2 s and starts the looping clip only if the game is still timed out or
 * completed, and it also makes the player fly around. The stopped flag stops Pause from resuming
 * music that was stopped on purpose.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MusicController : MonoBehaviour
{
	[NonSerialized]
	public static MusicController instance;

	public AudioClip defaultClip;

	public AudioClip levelClip;

	public AudioClip dangerClip;

	public AudioClip timeoutClip;

	public AudioClip goalClip;

	public AudioClip ambientClip;

	public bool menu;

	/// <summary>
	/// Real-time start stamp set by PlayTimeout and PlayGoal and read by Update.
	/// </summary>
	private float st;

	/// <summary>
	/// 0 is idle, 1 is waiting to start goal music, 2 is waiting to start timeout music.
	/// </summary>
	private int state;

	private bool stopped;

	private AudioSource ambientAudio;

	public MusicController()
	{
	}

	public virtual void Awake()
	{
		instance = this;
		ambientAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		ambientAudio.clip = ambientClip;
		ambientAudio.loop = true;
		Configure();
		// With no level clip assigned, the clip already on the main AudioSource is used.
		if (!levelClip)
		{
			levelClip = gameObject.audio.clip;
		}
		gameObject.audio.volume = 0.5f;
		PlayDefault();
		ambientAudio.volume = 0.025f;
		if (!menu)
		{
			ambientAudio.Play();
		}
	}

	public virtual void Update()
	{
		// realtimeSinceStartup ignores Time.timeScale, so the delays keep counting even if game
		// time is slowed or stopped.
		float elapsed = Time.realtimeSinceStartup - st;
		switch (state)
		{
		case 2:
			if (elapsed >= 3f)
			{
				if (Game.instance.timedOut)
				{
					gameObject.audio.clip = timeoutClip;
					gameObject.audio.loop = true;
					gameObject.audio.Play();
					stopped = false;
					PlayerController.instance.StartFlyAround();
				}
				// Returns to idle whether or not the condition still held, so each request is
				// checked only once.
				state = 0;
			}
			break;
		case 1:
			if (elapsed >= 2f)
			{
				if (Game.instance.levelCompleted)
				{
					gameObject.audio.clip = goalClip;
					gameObject.audio.loop = true;
					gameObject.audio.Play();
					stopped = false;
					PlayerController.instance.StartFlyAround();
				}
				state = 0;
			}
			break;
		}
	}

	public virtual void Stop()
	{
		gameObject.audio.Stop();
		stopped = true;
	}

	/// <summary>
	/// Works as a toggle: it pauses while playing and resumes otherwise, and the ambient track
	/// follows only outside menus.
	/// </summary>
	public virtual void Pause()
	{
		if (stopped)
		{
			return;
		}
		if (gameObject.audio.isPlaying)
		{
			gameObject.audio.Pause();
			if (!menu)
			{
				ambientAudio.Pause();
			}
		}
		else
		{
			gameObject.audio.Play();
			if (!menu)
			{
				ambientAudio.Play();
			}
		}
	}

	public virtual void PlayDefault()
	{
		if (gameObject.audio)
		{
			gameObject.audio.clip = defaultClip;
			gameObject.audio.loop = true;
			gameObject.audio.Play();
			stopped = false;
		}
	}

	public virtual void PlayLevel()
	{
		if (gameObject.audio)
		{
			gameObject.audio.clip = levelClip;
			gameObject.audio.loop = true;
			gameObject.audio.Play();
			stopped = false;
		}
	}

	public virtual void PlayDanger()
	{
		if (gameObject.audio)
		{
			gameObject.audio.clip = dangerClip;
			gameObject.audio.loop = false;
			gameObject.audio.Play();
			stopped = false;
		}
	}

	public virtual void PlayTimeout()
	{
		st = Time.realtimeSinceStartup;
		state = 2;
	}

	public virtual void PlayGoal()
	{
		gameObject.audio.Stop();
		st = Time.realtimeSinceStartup;
		state = 1;
	}

	public virtual void Configure()
	{
		if (gameObject.audio)
		{
			gameObject.audio.mute = Preferences.instance.music == 1;
		}
		// Ambient is audible only while music is muted, and then only if fx is not 1; for example
		// music=1 and fx=0 mutes the music and leaves the ambient track audible.
		ambientAudio.mute = !gameObject.audio.mute;
		if (!ambientAudio.mute)
		{
			ambientAudio.mute = Preferences.instance.fx == 1;
		}
	}

	public virtual bool PlayingDanger()
	{
		// Compares clip references, so it stays true after a danger clip finishes until another
		// clip is set.
		return gameObject.audio.clip == dangerClip;
	}

	public virtual void OnDestroy()
	{
		if (gameObject.audio)
		{
			gameObject.audio.Stop();
			stopped = true;
		}
	}
}
