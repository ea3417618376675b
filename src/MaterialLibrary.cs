/*
 * Static registry of materials keyed by name; Add throws if the same name is added twice.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MaterialLibrary : MonoBehaviour
{
	[NonSerialized]
	private static Hashtable materials = new Hashtable();

	public static void AddHDMaterial(Material material)
	{
		materials.Add(material.name, material);
		Debug.Log("Added to library: " + material.name);
	}

	public static Material GetHDMaterial(string materialName)
	{
		// Drops the last 11 characters, the length of " (Instance)", then appends "@HD", so "Wood
		// (Instance)" becomes "Wood@HD".
		var baseName = materialName.Substring(0, materialName.Length - " (Instance)".Length);
		baseName += "@HD";
		if (materials.ContainsKey(baseName))
		{
			Debug.Log("OK: " + baseName);
			return materials[baseName] as Material;
		}
		else
		{
			return null;
		}
	}
}
