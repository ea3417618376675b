/*
 * Sets global runtime settings — no screen sleep, a 60 fps target, frame delta capped at one
 * second — then initializes Game.
 */
using UnityEngine;

public class Startup : MonoBehaviour
{
	public Startup()
	{}
	
	public virtual void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
		Time.maximumDeltaTime = 1;
		Game.instance.Init();
	}
	
	public virtual void OnApplicationQuit()
	{
	}
}
