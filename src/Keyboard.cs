/*
 * Static arrow-key flags that hold whatever was last written to them. UpdateFromRealKeyboard
 * copies the held state of the four arrow keys, Reset clears them, and the component itself only
 * keeps alive across scene loads.
 */
using System;
using UnityEngine;

[Serializable]
public class Keyboard : MonoBehaviour
{
	[NonSerialized]
	public static bool upPressed;
	[NonSerialized]
	public static bool downPressed;
	[NonSerialized]
	public static bool leftPressed;
	[NonSerialized]
	public static bool rightPressed;
	[NonSerialized]
	public static Keyboard instance;

	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
		instance = this;
		Debug.Log("Keyboard initialized");
	}

	public static void UpdateFromRealKeyboard()
	{
		upPressed = Input.GetKey(KeyCode.UpArrow);
		downPressed = Input.GetKey(KeyCode.DownArrow);
		leftPressed = Input.GetKey(KeyCode.LeftArrow);
		rightPressed = Input.GetKey(KeyCode.RightArrow);
	}

	public static void Reset()
	{
		upPressed = false;
		downPressed = false;
		leftPressed = false;
		rightPressed = false;
	}

	public static bool AnyKeyDown()
	{
		// True only in the frame a key goes down.
		return Input.anyKeyDown;
	}
}
