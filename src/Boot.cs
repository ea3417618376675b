/*
 * Boots over several frames with a small state machine. On a Mac running fullscreen whose last
 * listed resolution is wider than 2048 pixels, it leaves fullscreen and re-enters it on separate
 * frames, then loads the next level.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boot : MonoBehaviour
{
	public int nextLevel;
	private int state;

	public Boot()
	{
		nextLevel = 1;
	}

	public virtual void Start()
	{
		state = 0;
	}

	public virtual bool RetinaHackRequired()
	{
		return Platform.mac &&
			UnityEngine.Screen.fullScreen && UnityEngine.Screen.resolutions.Length > 0 &&
			UnityEngine.Screen.resolutions[UnityEngine.Screen.resolutions.Length - 1].width > 2048;
	}

	public virtual void Update()
	{
		switch (state)
		{
			case 0:
				Debug.Log("Booting...");
				state = RetinaHackRequired() ? 1 : 3;
			break;
			case 1:
				Debug.Log("Retina hack required.");
				Screen.fullScreen = false;
				state = 2;
			break;
			case 2:
				Screen.fullScreen = true;
				state = 3;
			break;
			case 3:
				// Negative values count from the end: -1 with 5 levels loads level 4.
				Application.LoadLevel(nextLevel < 0 ? Application.levelCount + nextLevel : nextLevel);
			break;
		}
	}
}
