/*
 * Draws a two-piece bar, the right texture butted against the left one, plus matching glow halves
 * on platforms other than iPhone and Android. SetY sets a slide-in origin beyond the right screen
 * edge and an end X for a 650-pixel bar shifted left by half a 60-pixel gap. It rebuilds each rect
 * only when that rect's texture is assigned.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class MenuOption3 : MenuOption
{
	public Texture leftTexture;


	public Texture leftGlowTexture;


	public Texture rightTexture;


	public Texture rightGlowTexture;


	private Rect leftRect;


	private Rect rightRect;


	private Rect leftGlowRect;


	private Rect rightGlowRect;


	private float glowOffsetX;


	private float glowOffsetY;


	private float sw;


	private float hgap;


	public override void Awake()
	{
		base.Awake();
	}


	public override void DrawGlow()
	{
		if (Platform.iPhone || Platform.android) {
			return;
		}
		this.leftGlowRect.x = GetX() - this.glowOffsetX;
		GUI.DrawTexture(this.leftGlowRect, this.leftGlowTexture);
		this.rightGlowRect.x = this.leftGlowRect.x + this.leftGlowRect.width;
		GUI.DrawTexture(this.rightGlowRect, this.rightGlowTexture);
	}


	public override void DrawBase()
	{
		this.leftRect.x = GetX();
		GUI.DrawTexture(this.leftRect, this.leftTexture);
		this.rightRect.x = this.leftRect.x + this.leftRect.width;
		GUI.DrawTexture(this.rightRect, this.rightTexture);
	}


	public override void SetY(float y)
	{
		base.SetY(y);
		int width = 650;
		this.hgap = 60;
		this.sw = VDisplay.width;
		// With VDisplay.width 1024 the origin is (1024+30)*2 = 2108 and the end X is 512 - 325 -
		// 30 = 157.
		SetOriginX((this.sw + this.hgap / 2f) * 2);
		SetEndX(this.sw / 2f - width / 2f - this.hgap / 2f);
		if (this.leftGlowTexture) {
			this.leftGlowRect = new Rect(0, y - this.glowOffsetY, this.leftGlowTexture.width, this.leftGlowTexture.height);
		}
		if (this.rightGlowTexture) {
			this.rightGlowRect = new Rect(0, y - this.glowOffsetY, this.rightGlowTexture.width, this.rightGlowTexture.height);
		}
		if (this.leftTexture) {
			this.leftRect = new Rect(0, y, this.leftTexture.width, this.leftTexture.height);
		}
		if (this.rightTexture) {
			this.rightRect = new Rect(0, y, this.rightTexture.width, this.rightTexture.height);
		}
	}

	public MenuOption3() { }

}
