/*
 * Draws a menu title made of two parts: a half-transparent line texture placed at the option's
 * current X, and a centered label whose "%l" is replaced by the current level number. SetY builds
 * the styles and rectangles, so it must run before either draw call. A sticky title draws its
 * label together with the line in DrawBase, and any other title draws it in DrawText.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MenuTitle : MenuOption
{
	[NonSerialized]
	private static GUIStyle titleStyle;

	public Texture lineTexture;

	public Texture lineTexture2x;

	public Color color;

	private Rect lineRect;

	private Rect textRect;

	private GUIStyle style;

	public MenuTitle()
	{
		color = Color.white;
	}

	public override void Awake()
	{
		base.Awake();
		SetupTextures();
	}

	/// <summary>
	/// On retina displays the 2x texture replaces the normal one when it is assigned; the 2x
	/// reference is cleared in every case.
	/// </summary>
	public override void SetupTextures()
	{
		if (VDisplay.retina)
		{
			lineTexture = lineTexture2x ? lineTexture2x : lineTexture;
		}
		lineTexture2x = null;
	}

	public override void DrawBase()
	{
		Color color = GUI.color;
		// The half alpha applies only to the line; alpha is set back to 1 before the label is
		// drawn.
		color.a = 0.5f;
		GUI.color = color;
		lineRect.x = GetX();
		GUI.DrawTexture(lineRect, lineTexture);
		color = GUI.color;
		color.a = 1f;
		GUI.color = color;
		if (sticky)
		{
			GUI.Label(textRect, GetText(), style);
		}
	}

	public override void DrawText()
	{
		if (!sticky)
		{
			GUI.Label(textRect, GetText(), style);
		}
	}

	public override void SetY(float y)
	{
		base.SetY(y);
		int ppu = VDisplay.ppu;
		if (titleStyle == null)
		{
			titleStyle = new GUIStyle();
			string path = "Fonts/SpaceAge" + ((!VDisplay.retina) ? "52" : "104");
			titleStyle.font = Resources.Load(path) as Font;
		}
		if (style == null)
		{
			style = new GUIStyle();
			style.font = titleStyle.font;
			style.normal.textColor = color;
		}
		float width = VDisplay.width;
		string text = "" + GameStatus.instance.currentLevel;
		// Replaces the level placeholder in place, so "Level %l" at level 3 becomes "Level 3";
		// later calls find no %l left to change.
		SetText(GetText().Replace("%l", text));
		Vector2 size = style.CalcSize(new GUIContent(GetText()));
		textRect = new Rect(width / 2f - size.x / 2f, y, size.x, size.y);
		// The line spans the full screen width and sits 5 ppu above the bottom edge of the text.
		lineRect = new Rect(0f, y + size.y - 5 * ppu, width, lineTexture.height);
		SetOriginX(width * 2f);
		SetEndX(0f);
	}
}
