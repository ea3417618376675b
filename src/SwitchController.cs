/*
 * Works as a one-shot switch. On the player's first entry it fades the hide object out and the
 * show object in over showTime seconds, turns on the particles and runs the callback if one is
 * set. ResetState snaps both objects back at once and rearms the switch.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class SwitchController : MonoBehaviour
{
	public GameObject showObject;

	public GameObject hideObject;

	public float showTime;

	public GameObject particles;

	private bool activated;

	private GameObject player;

	private ICallable callbackFunction;

	public SwitchController()
	{
		showTime = 3f;
	}

	public virtual void Awake()
	{
		player = PlayerController.instance.Target();
		ResetState();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == player && !activated)
		{
			activated = true;
			iTween.FadeTo(hideObject, 0f, showTime);
			iTween.FadeTo(showObject, 1f, showTime);
			particles.SetActive(true);
			if (callbackFunction != null)
			{
				callbackFunction.Call(new object[0]);
			}
		}
	}

	public virtual void ResetState()
	{
		activated = false;
		iTween.FadeTo(showObject, 0f, 0f);
		iTween.FadeTo(hideObject, 1f, 0f);
		particles.animation.Rewind();
		particles.SetActive(false);
	}
}
