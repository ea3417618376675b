/*
 * Creates the shared service objects once. The first Base to wake finds no Platform instance and
 * instantiates each service prefab as its own child. Later Bases skip this because the platform
 * prefab has set Platform.instance by then.
 */
using System;
using Leap;
using UnityEngine;

[Serializable]
public class Base : MonoBehaviour
{
	public GameObject consolePrefab;
	public GameObject platformPrefab;
	public GameObject displayPrefab;
	public GameObject mousePrefab;
	public GameObject keyboardPrefab;
	public GameObject leapPrefab;
	public GameObject stringsPrefab;

	public virtual void Awake()
	{
		if (!Platform.instance)
		{
			CreateInstance(consolePrefab);
			CreateInstance(platformPrefab);
			CreateInstance(displayPrefab);
			CreateInstance(mousePrefab);
			CreateInstance(keyboardPrefab);
			CreateInstance(leapPrefab);
			CreateInstance(stringsPrefab);

			Debug.Log("Base ready.");
		}
	}

	public virtual void CreateInstance(GameObject prefab)
	{
		var instance = (GameObject) Instantiate(prefab);
		// Keeps the prefab's name instead of the clone suffix Unity adds.
		instance.name = prefab.name;
		instance.transform.parent = transform;
	}
}
