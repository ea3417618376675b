/*
 * Keeps registered GameObjects. Reset sends each a ResetComponent message and then a ResetState
 * message; objects without those methods ignore them.
 */
using UnityEngine;
using UnityScript.Lang;

public class LevelReset : MonoBehaviour
{
	private Array objects;
	[System.NonSerialized]
	public static LevelReset instance;

	public LevelReset()
	{}

	public virtual void Awake()
	{
		LevelReset.instance = this;
		this.objects = new Array();
	}

	public virtual void AddObject(GameObject go)
	{
		this.objects.Push(go);
	}

	public virtual void Reset()
	{
		foreach (GameObject go in this.objects)
		{
			go.SendMessage("ResetComponent", null, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("ResetState", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
