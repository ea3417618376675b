/*
 * Draws one entry of a level-select grid: the level number over its icon, a row of checkpoint
 * stars, the recorded time and a crown texture. A bottom-aligned entry draws only the base glow
 * and icon. Awake swaps in retina textures and clears vSpace by column and head flag. Unless the
 * entry is bottom-aligned or its level is 0, Awake also loads fonts, sizes rects and fetches the
 * level's status and settings. SetY fixes the entry's slide-in origin and end X and the number
 * rect, which DrawText and DrawIcon reuse each frame. Locked levels draw faded and refuse
 * selection and hover.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MenuOption2 : MenuOption1
{
	public int level;


	public bool bottomAligned;


	public bool isHead;


	public Texture checkpointOn;


	public Texture checkpointOn2x;


	public Texture checkpointOff;


	public Texture checkpointOff2x;


	public Texture kingOn;


	public Texture kingOn2x;


	public Texture kingOff;


	public Texture kingOff2x;


	private Rect numberRect;


	private GUIStyle numberStyle;


	private string numberString;


	private Rect starRect;


	private Rect timeRect1;


	private GUIStyle timeStyle;


	private Color timeColor1;


	private Color timeColor2;


	private Color timeColor3;


	private string timeString1;


	private Rect kingRect;


	/// <summary>
	/// Stays null for bottom-aligned entries and for level 0, because Awake returns before
	/// assigning it; IsSelected and DrawHover then defer to the base class.
	/// </summary>
	private LevelStatus status;


	private LevelSettings settings;


	private Rect crownsRect;


	private Color crownsColor;


	private GUIStyle crownsStyle;


	public override void Awake()
	{
		base.Awake();
		SetupTextures();
		// Odd options keep vSpace only when they are not the head; even options keep it only when
		// they are the head.
		if (base.IsOddOption()) {
			if (this.isHead) {
				this.vSpace = 0;
			}
		}
		else {
			if (!this.isHead) {
				this.vSpace = 0;
			}
		}
		if (this.bottomAligned) {
			return;
		}
		if (this.level == 0) {
			return;
		}
		// Everything below runs only for a numbered, non-bottom-aligned entry; DrawText and SetY
		// return early for bottom-aligned entries before they use these fields.
		this.numberStyle = new GUIStyle();
		this.numberStyle.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "39" : "78")) as UnityEngine.Font;
		this.numberStyle.normal.textColor = Color.white;
		this.numberString = "" + this.level;
		this.starRect = new Rect(0, 0, checkpointOn.width, checkpointOn.height);
		this.timeStyle = new GUIStyle();
		this.timeStyle.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "28" : "56")) as UnityEngine.Font;
		this.timeColor1 = new Color(1, 1, 1, 1);
		this.timeColor2 = Utilities.NewColorRGB(255, 255, 255);
		this.timeColor3 = Utilities.NewColorRGB(22, 119, 191);
		// Measures a fixed sample string once, so every time label gets the same box width
		// whatever time it shows.
		Vector2 size = timeStyle.CalcSize(new GUIContent("000\"0"));
		timeRect1 = new Rect(0, 0, size.x, size.y);
		// The crown is drawn at 80% of its texture size.
		this.kingRect = new Rect(0, 0, (kingOn.width * 0.8f), (kingOn.height * 0.8f));
		this.status = GameStatus.instance.GetStatusForLevelNumber(level);
		this.settings = GameSettings.instance.GetSettingsForLevel(level);
		this.crownsStyle = new GUIStyle();
		this.crownsStyle.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "24" : "48")) as UnityEngine.Font;
		size = crownsStyle.CalcSize(new GUIContent("00"));
		crownsRect = new Rect(0, 0, size.x, size.y);
		crownsColor = Utilities.NewColorRGB(53, 55, 58);
	}


	public override void SetupTextures()
	{
		base.SetupTextures();
		// On retina each texture is replaced by its 2x variant when one is assigned; the 2x fields
		// are then cleared in every case, so only the chosen texture stays referenced.
		if (VDisplay.retina) {
			this.checkpointOn = this.checkpointOn2x ? this.checkpointOn2x : this.checkpointOn;
			this.checkpointOff = this.checkpointOff2x ? this.checkpointOff2x : this.checkpointOff;
			this.kingOn = this.kingOn2x ? this.kingOn2x : this.kingOn;
			this.kingOff = this.kingOff2x ? this.kingOff2x : this.kingOff;
		}
		this.checkpointOn2x = null;
		this.checkpointOff2x = null;
		this.kingOn2x = null;
		this.kingOff2x = null;
	}


	public override void DrawGlow()
	{
		if (this.bottomAligned) {
			// Bottom-aligned entries draw their glow at 60% alpha.
			Color color = GUI.color;
			color.a = 0.6f;
			GUI.color = color;
		}
		base.DrawGlow();
		// Alpha is forced to 1 rather than restored, so GUI drawing after this runs fully opaque.
		Color color2 = GUI.color;
		color2.a = 1f;
		GUI.color = color2;
	}


	public override void DrawText()
	{
		// Base-pixel offsets below are doubled on retina.
		int scale = !VDisplay.retina ? 1 : 2;
		if (this.bottomAligned) {
			return;
		}
		float x = base.GetX();
		float y = base.GetY();
		if (this.status.locked) {
			Color color = GUI.color;
			// A locked level shows only its number, at 40% alpha, with no stars, time or crown.
			color.a = 0.4f;
			GUI.color = color;
			GUI.Label(this.numberRect, this.numberString, this.numberStyle);
			Color color2 = GUI.color;
			color2.a = 1f;
			GUI.color = color2;
		}
		else {
			GUI.Label(this.numberRect, this.numberString, this.numberStyle);
			// Stars start 128 or 35 base pixels right of the entry and step 30 apart; the first
			// status.checkpoints of them use the on texture. With 3 checkpoints, 2 reached, an
			// even option and scale 1, stars sit at x+35 and x+65 (on) and x+95 (off).
			float starX = x + (base.IsOddOption() ? 128 : 35) * scale;
			this.starRect.y = y + 49 * scale;
			int checkpointCount = this.settings.checkpoints;
			int checkpointsReached = this.status.checkpoints;
			for (int i = 0; i < checkpointCount; i++) {
				this.starRect.x = starX;
				Texture image = i >= checkpointsReached ? this.checkpointOff : this.checkpointOn;
				GUI.DrawTexture(this.starRect, image);
				starX += 30 * scale;
			}
			this.timeRect1.y = y + 13 * scale;
			this.timeRect1.x = x + (base.IsOddOption() ? 132 : 40) * scale;
			// An uncompleted level shows this placeholder; a completed one shows its time with the
			// final character cut off.
			this.timeString1 = "--.-";
			timeStyle.normal.textColor = this.timeColor1;
			float timeDiff = 0;
			if (this.status.completed) {
				float statusTime = this.status.time;
				// Positive when the recorded time is slower than the level's best time; the crown
				// test below uses it.
				timeDiff = statusTime - this.settings.bestTime;
				timeStyle.normal.textColor = this.timeColor1;
				this.timeString1 = Utilities.PreciseRaceTimeToString(statusTime);
				this.timeString1 = this.timeString1.Substring(0, this.timeString1.Length - 1);
			}
			GameStatus.instance.GetStatusForLevelNumber(2);
			// The level last played is drawn in the third colour, except on first play.
			if (GameStatus.instance.currentLevel == this.level && !GameStatus.instance.firstPlay) {
				timeStyle.normal.textColor = this.timeColor3;
			}
			GUI.Label(this.timeRect1, this.timeString1, this.timeStyle);
			this.kingRect.y = this.timeRect1.y - 2 * scale;
			// The crown sits 14 base pixels right of the fixed-width time box and 2 higher.
			this.kingRect.x = this.timeRect1.x + this.timeRect1.width + 14 * scale;
			// The crown is lit only when the level is completed, its time is not above the best
			// time and every checkpoint was reached.
			Texture kingTexture = (this.status.completed && !(timeDiff > 0) && this.status.checkpoints == this.settings.checkpoints) ? this.kingOn : this.kingOff;
			GUI.DrawTexture(this.kingRect, kingTexture);
		}
	}


	public override void DrawIcon()
	{
		int scale = !VDisplay.retina ? 1 : 2;
		if (this.bottomAligned) {
			base.DrawIcon();
		}
		else if (this.status.locked) {
			// Locked entries shift their icon 30 or 225 base pixels by column; unlocked,
			// non-bottom entries draw no icon here.
			SetIconOffsetX((!IsOddOption() ? 30 : 225) * scale);
			base.DrawIcon();
			int crownsLeft = GameStatus.instance.crownsLeft;
			// The last level shows a crown with the number of crowns still needed, centred in a box
			// of counter width plus 30 base pixels.
			if (this.level == GameSettings.instance.maxLevel) {
				this.kingRect.y = GetY() + 30 * scale;
				this.crownsRect.y = this.kingRect.y + 4 * scale;
				float width = this.crownsRect.width + 30 * scale;
				string text = "" + crownsLeft;
				Vector2 textSize = crownsStyle.CalcSize(new GUIContent(text));
				float textWidth = textSize.x;
				// With scale 1, a 30-pixel counter box and a 10-pixel "5", the box is 60 wide, so
				// the crown goes at X+130+(30-5)=X+155 and the count 30 further right.
				this.kingRect.x = GetX() + 130 * scale + (width / 2f - textWidth / 2f);
				this.crownsRect.x = this.kingRect.x + 30 * scale;
				GUI.DrawTexture(this.kingRect, this.kingOff);
				crownsStyle.normal.textColor = this.crownsColor;
				GUI.Label(this.crownsRect, text, this.crownsStyle);
			}
		}
	}


	public override bool IsSelected()
	{
		// A null status (bottom-aligned or level 0) defers to the base test; a locked level is
		// never selected.
		return (!this.status || !this.status.locked) && base.IsSelected();
	}


	public override void DrawHover()
	{
		if (!this.status || !this.status.locked) {
			base.DrawHover();
		}
	}


	public override void SetY(float y)
	{
		base.SetY(y);
		int scale = !VDisplay.retina ? 1 : 2;
		if (this.bottomAligned) {
			float screenHeight = VDisplay.height;
			int maxHeight = 900 * scale;
			// Bottom-aligned entries pin to the screen bottom with the height capped at 900 base
			// pixels: on retina with VDisplay.height 2048 and GetHeight 100, y = 1800 - 200 - 40 =
			// 1560.
			screenHeight = (screenHeight <= maxHeight) ? screenHeight : maxHeight;
			float height = GetHeight() * scale;
			int margin = 20 * scale;
			base.SetY(screenHeight - height - margin);
		}
		float halfWidth = GetWidth() * scale / 2;
		int mItemVSpace = 20 * scale;
		// Odd options move the head left and the other entry right of origin and end by half a
		// width; bottom-aligned ones add fixed offsets, and the negative head offset moves it
		// right when subtracted.
		if (base.IsOddOption()) {
			if (this.isHead) {
				float offset = (!this.bottomAligned) ? 0 : -334 * scale;
				SetOriginX(GetOriginX() - halfWidth - offset);
				SetEndX(GetEndX() - halfWidth - mItemVSpace / 2f - offset);
				SetLineWidth(mItemVSpace * 2 - 20 * scale);
			}
			else {
				float offset = (!this.bottomAligned) ? 0 : 337 * scale;
				SetOriginX(GetOriginX() + halfWidth + offset);
				SetEndX(GetEndX() + halfWidth + mItemVSpace / 2f + offset);
			}
			if (this.bottomAligned) {
				SetLeftHoverOffsetX(0);
			}
		}
		else if (!this.isHead) {
			float offset = (!this.bottomAligned) ? 0 : 335 * scale;
			// Even options start 650 base pixels further left, so they slide in from farther off
			// the left.
			SetOriginX(GetOriginX() - halfWidth - offset - 650 * scale);
			SetEndX(GetEndX() - halfWidth - mItemVSpace / 2f - offset);
		}
		else {
			float offset = (!this.bottomAligned) ? 0 : 335 * scale;
			SetOriginX(GetOriginX() + halfWidth + offset - 650 * scale);
			SetEndX(GetEndX() + halfWidth + mItemVSpace / 2f + offset);
			int lineWidth = mItemVSpace * 2 - 16 * scale;
			SetLineWidth(lineWidth - 5 * scale);
			SetLineOffset(-lineWidth + 5 * scale);
		}
		// The button rect is anchored at the end X, the entry's resting position.
		Rect rect = new Rect(GetEndX(), GetY(), GetWidth() * scale, GetHeight() * scale);
		SetButtonRect(rect);
		Rect iconRect = this.GetIconRect();
		if (this.bottomAligned) {
			return;
		}
		Vector2 numberSize = numberStyle.CalcSize(new GUIContent(this.numberString));
		// Centres the number string inside the icon rect, raised by one base pixel.
		this.numberRect = new Rect(GetEndX() + GetIconOffsetX() + (iconRect.width / 2f - numberSize.x / 2f), y + GetIconOffsetY() + (iconRect.height / 2f - numberSize.y / 2f) - 1 * scale, numberSize.x, numberSize.y);
	}

	public MenuOption2() { }

}
