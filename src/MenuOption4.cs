/*
 * Draws the race-result bar for the current level: three base textures laid end to end, a faint
 * line running in from the left edge, the race time, its difference from the previous best time
 * and, when earned, a crown. Start swaps in retina textures, loads the time font, measures fixed
 * boxes for both labels and fetches the current level's status and settings. SetY builds the base
 * and line rects and the slide-in origin and end X that DrawBase and DrawText read each frame.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MenuOption4 : MenuOption
{
	public Texture baseTexture1;


	public Texture baseTexture12x;


	public Texture baseTexture2;


	public Texture baseTexture22x;


	public Texture baseTexture3;


	public Texture baseTexture32x;


	public Texture lineTexture;


	public Texture lineTexture2x;


	public Texture kingTexture;


	public Texture kingTexture2x;


	private Rect baseRect1;


	private Rect baseRect2;


	private Rect baseRect3;


	private Rect lineRect;


	private Rect timeRect1;


	private Rect timeRect2;


	private GUIStyle timeStyle;


	private Color timeColor1;


	private Color timeColor2;


	private string timeString1;


	private string timeString2;


	private Rect kingRect;


	private LevelStatus status;


	private LevelSettings settings;


	private float lineOffsetX;


	public override void Start()
	{
		base.Start();
		SetupTextures();
		this.timeStyle = new GUIStyle();
		this.timeStyle.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "46" : "92")) as UnityEngine.Font;
		this.timeColor1 = new Color(1, 1, 1, 1);
		this.timeColor2 = Utilities.NewColorRGB(131, 144, 156);
		// Each label box is measured once from a sample string, so both boxes keep a fixed width;
		// DrawText centres the actual text inside their combined width.
		Vector2 size = timeStyle.CalcSize(new GUIContent("000\"0n"));
		timeRect1 = new Rect(0, 0, size.x, size.y);
		size = timeStyle.CalcSize(new GUIContent("-000.0n"));
		timeRect2 = new Rect(0, 0, size.x, size.y);
		this.status = GameStatus.instance.currentStatus;
		this.settings = GameSettings.instance.GetSettingsForCurrentLevel();
		// Sized after SetupTextures, so the retina crown is the one measured.
		this.kingRect = new Rect(0, 0, kingTexture.width, kingTexture.height);
	}


	public override void SetupTextures()
	{
		if (VDisplay.retina) {
			this.baseTexture1 = this.baseTexture12x ? this.baseTexture12x : this.baseTexture1;
			this.baseTexture2 = this.baseTexture22x ? this.baseTexture22x : this.baseTexture2;
			this.baseTexture3 = this.baseTexture32x ? this.baseTexture32x : this.baseTexture3;
			this.lineTexture = this.lineTexture2x ? this.lineTexture2x : this.lineTexture;
			this.kingTexture = this.kingTexture2x ? this.kingTexture2x : this.kingTexture;
		}
		this.baseTexture12x = null;
		this.baseTexture22x = null;
		this.baseTexture32x = null;
		this.lineTexture2x = null;
		this.kingTexture2x = null;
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
		// The line is drawn at 35% alpha, then alpha is forced back to 1.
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
		float textX = x + 125 * ppu;
		timeString1 = Utilities.PreciseRaceTimeToString(this.status.time);
		// Drops the last character of the formatted time, as is done for the difference string.
		timeString1 = timeString1.Substring(0, timeString1.Length - 1);
		Vector2 size1 = timeStyle.CalcSize(new GUIContent(timeString1));
		timeRect1.y = y + 21 * ppu;
		float oldBestTime = GameStatus.instance.oldBestTime;
		float improvement = this.status.time - oldBestTime;
		// The crown is earned when the time is not above the level's best time and every
		// checkpoint was reached.
		bool kingEarned = !(this.status.time - this.settings.bestTime > 0) && this.status.checkpoints == this.settings.checkpoints;
		int kingOffset = !kingEarned ? 0 : -30 * ppu;
		// The prefix is "-" when faster than the previous best, "+" when slower and none when
		// equal: a 42.3 time against 43.1 gives improvement -0.8, so "-" goes before the formatted
		// 0.8.
		string prefix = improvement <= 0 ? "-" : "+";
		prefix = (improvement != 0.0) ? prefix : string.Empty;
		timeString2 = prefix + Utilities.PreciseRaceTimeToString(Mathf.Abs(improvement));
		timeString2 = timeString2.Substring(0, timeString2.Length - 1);
		timeRect2.y = y + 21 * ppu;
		float totalWidth = size1.x + timeStyle.CalcSize(new GUIContent(timeString2)).x + 35 * ppu;
		int gap = 35 * ppu;
		// Centres the pair of actual strings within the two fixed boxes plus the 35-unit gap,
		// shifted 30 units left when the crown will be drawn.
		timeRect1.x = kingOffset + textX + (timeRect1.width + gap + timeRect2.width) / 2 - totalWidth / 2;
		timeRect2.x = timeRect1.x + gap + size1.x;
		timeStyle.normal.textColor = this.timeColor1;
		GUI.Label(this.timeRect1, timeString1, this.timeStyle);
		timeStyle.normal.textColor = this.timeColor2;
		GUI.Label(this.timeRect2, timeString2, this.timeStyle);
		if (kingEarned) {
			this.kingRect.y = y + 8 * ppu;
			// The crown is placed past both box widths from textX; the final 16 is not multiplied
			// by ppu.
			this.kingRect.x = textX + this.timeRect1.width + this.timeRect2.width - 12 * ppu - 16;
			GUI.DrawTexture(this.kingRect, this.kingTexture);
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
		// The origin lies two widths plus 118 units left of the screen, so the bar slides in from
		// the left to a horizontally centred end X.
		SetOriginX(-(width * 2) - 118 * ppu);
		SetEndX(sw / 2f - width / 2f);
		this.lineRect = new Rect(0, y + height / 2 - lineTexture.height / 2f - 5 * ppu, sw / 2 - width / 2 + lineExtra + 22 * ppu, lineTexture.height);
		// When GetX equals the end X, the line starts 61 units left of the screen edge and ends 21
		// units past the bar's left edge.
		this.lineOffsetX = -(sw / 2 - width / 2) - lineExtra - 1 * ppu;
	}

	public MenuOption4() { }

}
