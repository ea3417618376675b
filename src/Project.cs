/*
 * Returns the folder that contains the data folder: "a/Game/Assets" gives "Game".
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Project : MonoBehaviour
{
	public static string GetName()
	{
		var dataPath = Application.dataPath;
		var folders = (UnityScript.Lang.Array) dataPath.Split(new char[]{"/"[0]});
		return folders[folders.length - 2] as string;
	}
}
