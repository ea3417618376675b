/*
 * Holds an index and a texture, swapping the texture for its 2x variant on retina in Awake and
 * then dropping the 2x reference.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class MenuOptionIcon : MonoBehaviour
{
	public int index;


	public Texture texture;


	public Texture texture2x;


	public virtual void Awake()
	{
		if (VDisplay.retina) {
			this.texture = this.texture2x ? this.texture2x : this.texture;
		}
		this.texture2x = null;
	}

}
