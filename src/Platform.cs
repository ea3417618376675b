/*
 * Static platform flags set in Awake. SetPlatformFromBuildFlags, which is virtual so a subclass
 * can override it, sets the specific flag. Computer and mobile are then derived from it.
 */
using System;
using UnityEngine;

[Serializable]
public class Platform : MonoBehaviour
{
	[NonSerialized]
	public static Platform instance;
	[NonSerialized]
	public static bool computer;
	[NonSerialized]
	public static bool mobile;
	[NonSerialized]
	public static bool mac;
	[NonSerialized]
	public static bool iPhone;
	[NonSerialized]
	public static bool iPad;
	[NonSerialized]
	public static bool windows;
	[NonSerialized]
	public static bool android;

	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
		instance = this;

		SetPlatformFromBuildFlags();
		computer = mac || windows;
		mobile = !computer;
		// When several flags are set, the last one in the chain from Mac to Android names the
		// platform; if none is set, the name is empty.
		var name = !mac ? string.Empty : "Mac";
		name = !iPhone ? name : "iPhone";
		name = !iPad ? name : "iPad";
		name = !windows ? name : "Windows";
		name = !android ? name : "Android";

		Debug.Log("Platform initialized: " + name);
	}

	public virtual void SetPlatformFromBuildFlags()
	{
		// Set platform here
		mac = true;
	}
}
