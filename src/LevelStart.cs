/*
 * Runs level entry. Awake parents the audio object under the flyby camera and makes the camera's
 * first child the area activator. Start resets game flags, fades the camera in and resets the HUD
 * timer and energy from the level's settings. It then runs the flyby, or starts the level at once.
 * During the flyby, OnGUI sets flybyCancelled from input and the next Update calls StartLevel.
 * StartLevel moves audio and area activation to the player, restarts the level and disables the
 * component.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

public class LevelStart : MonoBehaviour
{
	public Camera flybyCamera;
	public float fadeTime;
	private bool flybyRunning;
	private GameObject audioObject;
	private GameObject oldParent;
	private Rect timerButtonRect;
	private bool flybyCancelled;
	
	public LevelStart()
	{
		this.fadeTime = 5f;
	}

	public virtual void Awake()
	{
		GameObject go = null;
		
		// Only the first child is taken. With no children, go stays null and the activator set by
		// Init is left alone.
		foreach (Transform child in this.flybyCamera.transform)
		{
			go = child.gameObject;
			break;
		}
		this.audioObject = AudioController.instance.gameObject;
		// The audio object's old parent is remembered so StartLevel can reactivate it.
		this.oldParent = this.audioObject.transform.parent.gameObject;
		this.audioObject.transform.parent = this.flybyCamera.gameObject.transform;
		this.audioObject.transform.localPosition = Vector3.zero;
		AreaController.Init();
		if (go)
		{
			AreaController.activator = go;
		}
	}

	public virtual void Start()
	{
		Game.instance.flyby = true;
		Game.instance.exiting = false;
		Game.instance.loading = false;
		LeapMouse.swipeGesture = false;
		if (Mouse.instance)
		{
			Mouse.instance.hideCursorOnInactivity = true;
		}
		if (AreaController.activator)
		{
			AreaController.enableUpdate = true;
			AreaController.ShowOnlyInitialAreas();
		}
		iTween.CameraFadeAdd();
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", this.fadeTime);
		// Fades in from half-faded over fadeTime seconds (5 by default).
		hashtable.Add("amount", 0.5f);
		iTween.CameraFadeFrom(hashtable);
		if (GameStatus.instance.firstPlay)
		{
			GameStatus.instance.SaveFirstPlay();
		}
		var sceneName = Application.loadedLevelName;
		var settings = GameSettings.instance.GetSettingsForLevel(sceneName);
		if (HUD.instance)
		{
			var maxTime = settings.maxTime;
			var dangerTime = settings.dangerTime;
			if (HUD.instance.timer)
			{
				HUD.instance.timer.Reset(maxTime, dangerTime);
			}
			if (HUD.instance.energy)
			{
				HUD.instance.energy.Reset();
			}
			HUD.instance.Enter();
		}
		// A missing or inactive flyby camera skips the flyby and starts the level immediately.
		if (this.flybyCamera && this.flybyCamera.gameObject.activeInHierarchy)
			this.flybyRunning = true;
		else
			this.StartLevel();
		Game.instance.started = false;
		Teletype.instance.Print();
		if (HUD.instance && HUD.instance.timer)
			timerButtonRect = HUD.instance.timer.GetButtonRect();
	}

	public virtual void Update()
	{
		if (!this.flybyCamera || !this.flybyCamera.gameObject.activeInHierarchy)
			return;
		if (this.flybyCancelled)
		{
			this.flybyRunning = false;
			this.StartLevel();
		}
	}

	public virtual void OnGUI()
	{
		if (this.flybyRunning && !Game.instance.paused)
		{
			if (LeapMouse.swipeGesture)
			{
				LeapMouse.swipeGesture = false;
				this.flybyCancelled = true;
			}
			var e = Event.current;
			if (e == null)
				return;
			if (e.isKey)
			{
				if (e.type == EventType.KeyUp)
				{
					// Releasing any key except Escape or P cancels the flyby.
					if (e.keyCode != KeyCode.Escape && e.keyCode != KeyCode.P)
						this.flybyCancelled = true;
				}
			}
			else if (e.isMouse)
			{
				if (this.PlayerCancelledFlyby())
					this.flybyCancelled = true;
			}
			else
			{
				// On non-computer platforms, events that are neither key nor mouse are checked for
				// a touch.
				if (!Platform.computer)
				{
					if (this.PlayerCancelledFlyby())
						this.flybyCancelled = true;
				}
			}
		}
	}

	public virtual bool PlayerCancelledFlyby()
	{
		bool result;
		if (Platform.computer)
		{
			// On computers, a mouse event anywhere outside the timer button cancels. Other
			// platforms need a finger that has just gone down outside it.
			result = !this.timerButtonRect.Contains(Mouse.currentPosition);
		}
		else
		{
			result = VDisplay.FingerJustDown() && !this.timerButtonRect.Contains(VDisplay.currentPosition);
		}
		return result;
	}

	public virtual void StartLevel()
	{
		Game.instance.flyby = false;
		this.flybyCancelled = false;
		this.oldParent.gameObject.SetActive(true);
		iTween.CameraFadeTo(0f, 0f);
		if (this.flybyCamera)
		{
			this.flybyCamera.gameObject.SetActive(false);
		}
		// Audio now follows the player's target instead of the flyby camera.
		this.audioObject.transform.parent = PlayerController.instance.Target().transform;
		this.audioObject.transform.localPosition = Vector3.zero;
		HUD.instance.SetEnterFlags(false, false, false);
		Teletype.instance.gameObject.SetActive(false);
		if (AreaController.activator)
		{
			AreaController.activator.SetActive(false);
		}
		AreaController.activator = PlayerController.instance.Target();
		AreaController.enableUpdate = true;
		Game.instance.RestartLevel();
		// Disabling stops Update and OnGUI, so the level is started only once.
		this.enabled = false;
	}
}
