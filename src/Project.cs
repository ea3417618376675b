using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Project : MonoBehaviour
{
	public static string GetName()
	{
		var d1 = Application.dataPath;
		var d2 = (UnityScript.Lang.Array) d1.Split(new char[]{"/"[0]});
		// Returns the second-to-last path segment, the folder that holds the data folder.
		return d2[d2.length - 2] as string;
	}
}
