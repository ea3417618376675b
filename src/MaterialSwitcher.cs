/*
 * Swaps scene materials for HD versions. Each switcher's Awake registers a
 * base-name-to-HD-material pair in a shared table. The first Start then swaps matching slots on
 * all renderers in the scene, marks the switch done and drops the table, so the next Awake starts
 * a fresh one.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MaterialSwitcher : MonoBehaviour
{
	[NonSerialized]
	private static  bool switchDone;
	[NonSerialized]
	private static Hashtable materialsHD;
	public Material material;
	public Material materialHD;

	public virtual void Awake()
	{
		if (materialsHD == null)
		{
			materialsHD = new Hashtable();
			switchDone = false;
		}

		var name = material.name;
		// A material already named with "@HD" and no separate HD material registers itself under
		// its name without the suffix.
		if (name.EndsWith("@HD") && !materialHD)
		{
			name = name.Substring(0, name.Length - "@HD".Length);
			materialsHD.Add(name, material);
		}
		else
		{
			if (!materialHD) Debug.LogError("HD Material required.");
			materialsHD.Add(name, materialHD);
		}
	}

	public static Material GetHDMaterial(string materialName)
	{
		// Strips " (Instance)" by length, so "Metal (Instance)" looks up "Metal".
		var name = materialName.Substring(0, materialName.Length - " (Instance)".Length);
		return !materialsHD.ContainsKey(name) ? null : materialsHD[name] as Material;
	}

	public virtual void Start()
	{
		if (switchDone) return;

		// change material for HD alternative if it exists
		var ods = (GameObject[]) FindObjectsOfType(typeof(GameObject));
		for (var i = 0; i < ods.Length; i++)
		{
			var od = ods[i];
			if (!od.renderer) continue;
			Material[] materials = od.renderer.materials;
			if (materials == null) continue;
			for (var j = 0; j < materials.Length; j++)
			{
				var material = materials[j];
				var hdMaterial = GetHDMaterial(material.name);
				// The matching slot takes the HD material; the array is assigned back below.
				if (hdMaterial) materials[j] = hdMaterial;
			}
			od.renderer.materials = materials;
		}

		switchDone = true;
		materialsHD = null;
	}
}
