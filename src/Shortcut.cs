/*
 * When the player enters this trigger, passes the entry on to each assigned checkpoint in order, 1
 * to 4, as if the player had touched them all. Unassigned checkpoints are skipped.
 */
using System;
using UnityEngine;

[Serializable]
public class Shortcut : MonoBehaviour
{
	public CheckPointController checkpoint1;

	public CheckPointController checkpoint2;

	public CheckPointController checkpoint3;

	public CheckPointController checkpoint4;

	private GameObject player;

	public Shortcut()
	{
	}

	public virtual void Awake()
	{
		// The PlayerController instance must already be set when this Awake runs.
		player = PlayerController.instance.Target();
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == player)
		{
			if (checkpoint1)
			{
				checkpoint1.OnTriggerEnter(player.collider);
			}
			if (checkpoint2)
			{
				checkpoint2.OnTriggerEnter(player.collider);
			}
			if (checkpoint3)
			{
				checkpoint3.OnTriggerEnter(player.collider);
			}
			if (checkpoint4)
			{
				checkpoint4.OnTriggerEnter(player.collider);
			}
		}
	}
}
