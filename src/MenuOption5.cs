/*
 * Draws the checkpoint bar for the current level: the same three-piece base and faint line as the
 * result bar, plus one icon per checkpoint, centred on screen and lit for each checkpoint reached.
 * Awake swaps in retina textures and sizes the icon rect from the chosen on texture. Start fetches
 * the current level's status and settings, which DrawText needs. SetY lays out the base and line
 * rects and the slide-in origin and end X.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class MenuOption5 : MenuOption
{
	public Texture baseTexture1;


	public Texture baseTexture1_2x;


	public Texture baseTexture2;


	public Texture baseTexture2_2x;


	public Texture baseTexture3;


	public Texture baseTexture3_2x;


	public Texture lineTexture;


	public Texture lineTexture_2x;


	public Texture cpOnTexture;


	public Texture cpOnTexture_2x;


	public Texture cpOffTexture;


	public Texture cpOffTexture_2x;


	public Texture iconTexture;


	public Texture iconTexture_2x;


	private Rect baseRect1;


	private Rect baseRect2;


	private Rect baseRect3;


	private Rect lineRect;


	private Rect cpRect;


	private LevelStatus status;


	private LevelSettings settings;


	private float lineOffsetX;


	public override void Awake()
	{
		base.Awake();
		SetupTextures();
		// The icon rect takes the on texture's size after the retina swap, while DrawText advances
		// it by a fixed 64 units per checkpoint.
		this.cpRect = new Rect(0, 0, cpOnTexture.width, cpOnTexture.height);
	}


	public override void SetupTextures()
	{
		if (VDisplay.retina) {
			this.baseTexture1 = this.baseTexture1_2x ? this.baseTexture1_2x : this.baseTexture1;
			this.baseTexture2 = this.baseTexture2_2x ? this.baseTexture2_2x : this.baseTexture2;
			this.baseTexture3 = this.baseTexture3_2x ? this.baseTexture3_2x : this.baseTexture3;
			this.lineTexture = this.lineTexture_2x ? this.lineTexture_2x : this.lineTexture;
			this.cpOnTexture = this.cpOnTexture_2x ? this.cpOnTexture_2x : this.cpOnTexture;
			this.cpOffTexture = this.cpOffTexture_2x ? this.cpOffTexture_2x : this.cpOffTexture;
			this.iconTexture = this.iconTexture_2x ? this.iconTexture_2x : this.iconTexture;
		}
		this.baseTexture1_2x = null;
		this.baseTexture2_2x = null;
		this.baseTexture3_2x = null;
		this.lineTexture_2x = null;
		this.cpOnTexture_2x = null;
		this.cpOffTexture_2x = null;
		this.iconTexture_2x = null;
	}


	public override void Start()
	{
		base.Start();
		this.status = GameStatus.instance.currentStatus;
		this.settings = GameSettings.instance.GetSettingsForCurrentLevel();
	}


	public override void DrawBase()
	{
		this.baseRect1.x = GetX();
		GUI.DrawTexture(this.baseRect1, baseTexture1);
		this.baseRect2.x = this.baseRect1.x + this.baseRect1.width;
		GUI.DrawTexture(this.baseRect2, baseTexture2);
		this.baseRect3.x = this.baseRect2.x + this.baseRect2.width;
		GUI.DrawTexture(this.baseRect3, baseTexture3);
		Color color = GUI.color;
		// The line is drawn at 35% alpha, then alpha is set to 1 instead of restored.
		color.a = 0.35f;
		GUI.color = color;
		this.lineRect.x = this.baseRect1.x + this.lineOffsetX;
		GUI.DrawTexture(this.lineRect, lineTexture);
		Color color2 = GUI.color;
		color2.a = 1f;
		GUI.color = color2;
	}


	public override void DrawText()
	{
		int ppu = VDisplay.ppu;
		float x = base.GetX();
		float y = base.GetY();
		float sw = VDisplay.width;
		// Centres a row of 64-unit slots and moves it 27 units right: with width 1024, ppu 1 and 3
		// checkpoints, icons sit at 512 - 96 + 27 = 443, then 507 and 571.
		float cpX = sw / 2 - this.settings.checkpoints * 64 * ppu / 2f + 27 * ppu;
		int checkpoints = this.settings.checkpoints;
		int reachedCheckpoints = this.status.checkpoints;
		// Centres a 64-unit slot within a 93-unit height, then raises it 4 units.
		this.cpRect.y = y + (93 * ppu / 2f - 64 * ppu / 2f) - 4 * ppu;
		this.cpRect.x = cpX;
		for (int i = 0; i < checkpoints; i++) {
			// The first status.checkpoints icons are on; a level with no checkpoints draws none.
			Texture image = i >= reachedCheckpoints ? this.cpOffTexture : this.cpOnTexture;
			GUI.DrawTexture(this.cpRect, image);
			this.cpRect.x = this.cpRect.x + 64 * ppu;
		}
	}


	public override void SetY(float y)
	{
		base.SetY(y);
		int ppu = VDisplay.ppu;
		float width = GetWidth() * ppu;
		float height = GetHeight() * ppu;
		float sw = VDisplay.width;
		int lineExtra = 60 * ppu;
		this.baseRect1 = new Rect(0, y - 30 * ppu, this.baseTexture1.width, this.baseTexture1.height);
		this.baseRect2 = new Rect(0, y - 30 * ppu, this.baseTexture2.width, this.baseTexture2.height);
		this.baseRect3 = new Rect(0, y - 30 * ppu, this.baseTexture3.width, this.baseTexture3.height);
		// The layout matches the result bar: the origin is off the left edge, the end X centres
		// the bar, and at rest the line runs from 61 units left of the screen to 21 units past the
		// bar's left edge.
		SetOriginX(-(width * 2) - 118 * ppu);
		SetEndX(sw / 2f - width / 2f);
		this.lineRect = new Rect(0, y + height / 2 - lineTexture.height / 2f - 5 * ppu, sw / 2 - width / 2 + lineExtra + 22 * ppu, lineTexture.height);
		this.lineOffsetX = -(sw / 2 - width / 2) - lineExtra - 1 * ppu;
	}

	public MenuOption5() { }

}
