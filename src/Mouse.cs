/*
 * Tracks the pointer once per frame in GUI coordinates, with y measured down from the top. Static
 * queries report press, release and drag edges by comparing this frame's button state with the
 * previous one. They go through the single instance, so they need Awake to have run. The component
 * also hides the cursor after a stretch without movement.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Mouse : MonoBehaviour
{
	public bool hideCursorOnInactivity;
	public float inactivityThreshold;
	[HideInInspector]
	public float timeWithoutMovement;
	[System.NonSerialized]
	public static  Mouse instance;
	[System.NonSerialized]
	public static Vector2 dragDelta;
	[System.NonSerialized]
	public static Vector2 delta;
	[System.NonSerialized]
	public static Vector2 currentPosition;
	[System.NonSerialized]
	public static Vector2 lastPosition;
	private bool buttonPressed;
	private bool buttonWasPressed;
	private bool dragging;

	public Mouse()
	{
		inactivityThreshold = 2;
	}

	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
		instance = this;

		// init positions
		currentPosition = new Vector2(0, 0);
		currentPosition.x = Input.mousePosition.x;
		// Flips the y axis: with a 768-high display, a mouse y of 700 becomes 68.
		currentPosition.y = VDisplay.height - Input.mousePosition.y;
		lastPosition = new Vector2(0, 0);

		// init values
		dragDelta = new Vector2(0, 0);
		delta = new Vector2(0, 0);
		// A cursor that is already hidden starts at the threshold, so it stays hidden.
		timeWithoutMovement = !Screen.showCursor ? inactivityThreshold : 0;

		Debug.Log("Mouse initialized");
	}

	public virtual void Update()
	{
		// Runs before the positions are refreshed, so it reacts to the delta from the previous
		// frame.
		ManageCursor();

		lastPosition.x = currentPosition.x;
		lastPosition.y = currentPosition.y;
		currentPosition.x = Input.mousePosition.x;
		currentPosition.y = VDisplay.height - Input.mousePosition.y;

		buttonWasPressed = buttonPressed;
		// Any key or mouse button counts as pressed.
		buttonPressed = Input.anyKey;

		if (Dragged())
		{
			dragDelta.x = currentPosition.x - lastPosition.x;
			dragDelta.y = currentPosition.y - lastPosition.y;
		}
		delta.x = currentPosition.x - lastPosition.x;
		delta.y = currentPosition.y - lastPosition.y;
	}

	private void ManageCursor()
	{
		if (delta.x == 0 && delta.y == 0)
		{
			timeWithoutMovement += Time.deltaTime;
			// With a threshold of 2, the cursor hides once 2 seconds pass without movement.
			if (hideCursorOnInactivity) Screen.showCursor = timeWithoutMovement < inactivityThreshold;
		}
		else
		{
			Screen.showCursor = true;
			timeWithoutMovement = 0;
		}
	}

	public static void Reset()
	{
		// Clearing both states lets a button that is still held register as just pressed on the
		// next Update.
		instance.buttonPressed = false;
		instance.buttonWasPressed = false;
	}

	public static bool Dragged()
	{
		return instance.buttonPressed && currentPosition != lastPosition;
	}

	public static bool ButtonJustReleased()
	{
		return !instance.buttonPressed && instance.buttonWasPressed;
	}

	public static bool ButtonPressed()
	{
		return instance.buttonPressed;
	}

	public static bool ButtonJustPressed()
	{
		return instance.buttonPressed && !instance.buttonWasPressed;
	}

	public virtual void SetHideCursorOnInactivity(bool hide)
	{
		timeWithoutMovement = !hide ? inactivityThreshold : 0;
		hideCursorOnInactivity = hide;
	}
}
