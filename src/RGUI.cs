/*
 * Scales logical units by VDisplay.ppu into pixels: with ppu 2, NewRect(5, 5, 10, 10) gives (10,
 * 10, 20, 20).
 */
using System;
using UnityEngine;

[Serializable]
public class RGUI : MonoBehaviour
{
	public static Rect NewRect(float x, float y, float width, float height)
	{
		return new Rect(x * VDisplay.ppu, y * VDisplay.ppu, width * VDisplay.ppu, height * VDisplay.ppu);
	}

	public static Vector2 NewPoint(float x, float y)
	{
		return new Vector2(x * VDisplay.ppu, y * VDisplay.ppu);
	}

	public static float Offset(float d)
	{
		return d * VDisplay.ppu;
	}
}
