/*
 * Each frame, keeps this object OffsetY above the player's target. In Start it registers itself
 * with PlayerController as the projector that death hides.
 */
using System;
using UnityEngine;

[Serializable]
public class ProjectorController : MonoBehaviour
{
	public float OffsetY;

	public GameObject target;

	private GameObject player;

	public ProjectorController()
	{
		OffsetY = 0.7f;
	}

	public virtual void Awake()
	{
		if (target == null)
		{
			target = PlayerController.instance.Target();
		}
	}

	public virtual void Start()
	{
		PlayerController.instance.SetProjector(gameObject);
	}

	public virtual void Update()
	{
		transform.position = target.transform.position;
		Vector3 position = transform.position;
		position.y += OffsetY;
		transform.position = position;
	}
}
