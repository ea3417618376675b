/*
 * Polls a Leap Motion controller at most once per frame. The first EarlyUpdate call in a frame
 * records the previous connection state, refreshes it and fetches the frame. LateUpdate then
 * re-arms the poll for the next frame.
 */
using System;
using Leap;
using UnityEngine;

[Serializable]
public class LeapMotion : MonoBehaviour
{
	[NonSerialized]
	public static LeapMotion instance;
	[HideInInspector]
	public Controller controller;
	[HideInInspector]
	public Frame frame;
	[HideInInspector]
	public bool isConnected;
	[HideInInspector]
	public bool wasConnected;

	private bool updated;

	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
		instance = this;
		Debug.Log("LeapMotion initialized");
	}

	public virtual void Start()
	{
		controller = new Controller();
		isConnected = controller != null && controller.IsConnected;
	}

	/// <summary>
	/// This is not a Unity message, so it runs only when other code calls it. The frame stays null
	/// while the controller is disconnected.
	/// </summary>
	public virtual void EarlyUpdate()
	{
		if (!updated)
		{
			wasConnected = isConnected;
			isConnected = controller != null && controller.IsConnected;
			frame = null;
			if (isConnected) frame = controller.Frame();
			updated = true;
		}
	}

	public virtual void LateUpdate()
	{
		updated = false;
	}

	public virtual void OnDestroy()
	{
		// Always dispose the Controller object when it is no longer needed.
		if (controller != null) controller.Dispose();
	}
}
