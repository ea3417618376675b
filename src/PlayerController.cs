/*
 * Singleton that runs the player ball's death and respawn cycle. DestroyPlayer hides the ball,
 * explodes the assigned death object and records the time. Update then restarts the player after 1
 * s, or after 0.5 s if the player clicks or taps. RestartPlayer puts the ball back at the restart
 * position and camera angles, turns the projector and trail back on, restores speed and runs every
 * registered callback. Other components supply the death object, projector and trail through
 * setters. It also applies the elevate force and the slow camera spin used during fly-around.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerController : MonoBehaviour
{
	[NonSerialized]
	public static PlayerController instance;

	private GameObject target;

	private Vector3 restartPosition;

	private Vector3 originPosition;

	private Vector3 restartAngles;

	private Vector3 originAngles;

	/// <summary>
	/// Set by the first restart, which captures the camera's angles as both the restart and the
	/// origin angles.
	/// </summary>
	private bool initialized;

	private ICallable callbackFunction;

	private UnityScript.Lang.Array callbacks;

	private BolondroDeath dyingTarget;

	private GameObject projector;

	private GameObject trail;

	private bool dying;

	private float startTime;

	private bool elevating;

	private bool flyAround;

	public PlayerController()
	{
	}

	public virtual void Awake()
	{
		instance = this;
		callbacks = new UnityScript.Lang.Array();
		target = gameObject;
		restartPosition = target.transform.position;
		originPosition = restartPosition;
		target.rigidbody.useGravity = false;
	}

	public virtual GameObject Target()
	{
		return target;
	}

	public virtual void SetRestartPosition(Vector3 position)
	{
		restartPosition = position;
	}

	public virtual void SetRestartAngles(Vector3 angles)
	{
		restartAngles = angles;
	}

	public virtual void SetOriginPosition(Vector3 position)
	{
		originPosition = position;
	}

	public virtual void SetOriginAngles(Vector3 angles)
	{
		originAngles = angles;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Restart timing runs only while the death object is active, and DestroyPlayer does
		// nothing without a death object.
		if (dyingTarget && dyingTarget.gameObject.activeInHierarchy)
		{
			float elapsed = Time.time - startTime;
			// With no input the restart comes at 1.0 s; a click or tap at 0.7 s restarts early,
			// while one at 0.3 s is ignored.
			if (elapsed >= 1f)
			{
				RestartPlayer();
				Inactivity.instance.ResetTime();
			}
			else if (elapsed >= 0.5f && PlayerCancelledDeath())
			{
				RestartPlayer();
				Inactivity.instance.ResetTime();
			}
		}
		if (flyAround && !elevating)
		{
			GameObject cam = CameraController2.instance.CamRef();
			Vector3 eulerAngles = cam.transform.eulerAngles;
			// Adds 0.05 degrees per frame, so the spin speed depends on the frame rate; the spin
			// stops while elevating.
			eulerAngles.y += 0.05f;
			cam.transform.eulerAngles = eulerAngles;
		}
	}

	public virtual void FixedUpdate()
	{
		if (elevating)
		{
			// Adds an upward force of 480 on every physics step for as long as the ball is
			// elevating.
			target.rigidbody.AddForce(Vector3.up * 80 * 6);
		}
	}

	public virtual bool PlayerCancelledDeath()
	{
		// Uses the mouse on computers and touch on other platforms.
		return (!Platform.computer) ? VDisplay.FingerDown() : Mouse.ButtonJustPressed();
	}

	public virtual void RestartPlayer()
	{
		AreaController.enableUpdate = true;
		AreaController.UpdateVisibility();
		GameObject cam = CameraController2.instance.CamRef();
		if (!initialized)
		{
			initialized = true;
			Vector3 eulerAngles = cam.transform.eulerAngles;
			restartAngles = new Vector3(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			originAngles = restartAngles;
		}
		iTween.RotateTo(cam, new Hashtable
		{
			{ "time", 4f },
			{ "rotation", restartAngles }
		});
		dying = false;
		elevating = false;
		if (!Game.instance.timedOut)
		{
			// Fly-around is kept after a timeout and cleared in every other case.
			flyAround = false;
		}
		if (dyingTarget)
		{
			dyingTarget.gameObject.SetActive(false);
			dyingTarget.explosion.particleEmitter.emit = false;
		}
		target.renderer.enabled = true;
		projector.SetActive(true);
		trail.SetActive(true);
		trail.renderer.enabled = true;
		((ParticleSystem)trail.GetComponent(typeof(ParticleSystem))).Play();
		target.transform.position = restartPosition;
		target.rigidbody.velocity = Vector3.zero;
		target.rigidbody.angularVelocity = Vector3.zero;
		target.rigidbody.useGravity = true;
		target.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		// Ends with no constraints, so the ball can move and rotate freely after the reset.
		target.rigidbody.constraints = RigidbodyConstraints.None;
		HUD.instance.energy.RestoreSpeed();
		// Callbacks run last, after the ball is in place; they stay registered and run again on
		// every restart.
		FireCallbacks();
	}

	public virtual void DestroyPlayer()
	{
		if (dyingTarget)
		{
			AreaController.enableUpdate = false;
			startTime = Time.time;
			dying = true;
			target.renderer.enabled = false;
			dyingTarget.Explode();
			projector.SetActive(false);
			elevating = false;
			Inactivity.instance.ResetTime();
		}
	}

	public virtual void AddCallback(ICallable f)
	{
		callbacks.push(f);
	}

	private void FireCallbacks()
	{
		foreach (ICallable callback in callbacks)
		{
			callback.Call(new object[0]);
		}
	}

	public virtual void SetDyingTarget(BolondroDeath dyingTarget)
	{
		this.dyingTarget = dyingTarget;
	}

	public virtual void SetProjector(GameObject projector)
	{
		this.projector = projector;
	}

	public virtual void SetTrail(GameObject trail)
	{
		this.trail = trail;
	}

	public virtual bool Dying()
	{
		return dying;
	}

	public virtual void SetRestartToOrigin()
	{
		SetRestartPosition(originPosition);
		// Angles return to the origin only after a first restart has captured origin angles.
		if (initialized)
		{
			SetRestartAngles(originAngles);
		}
	}

	/// <summary>
	/// Unlike RestartPlayer, this moves only the rigidbody and leaves visuals, camera and callbacks
	/// untouched.
	/// </summary>
	public virtual void ResetToRestart()
	{
		target.transform.position = restartPosition;
		target.rigidbody.velocity = Vector3.zero;
		target.rigidbody.angularVelocity = Vector3.zero;
		target.rigidbody.useGravity = true;
	}

	public virtual void Elevate()
	{
		// Sets a spin about the vertical axis; the upward push itself comes from FixedUpdate while
		// elevating is set.
		target.rigidbody.angularVelocity = Vector3.up * 4;
		elevating = true;
		if (BallFXController.instance.elevateClip)
		{
			FXController.PlayFX(BallFXController.instance.elevateClip);
		}
	}

	public virtual void StartFlyAround()
	{
		flyAround = true;
	}
}
