/*
 * Shows scrolling credits-style text. Awake sets the font, the two line colors and a start point
 * below the screen. LoadText needs the style from Awake: it splits a text resource into lines,
 * gives lines marked with "#" the first color, measures each line and sums the total height. Each
 * Scroll call moves the whole block up and sets each line's Y. DrawText draws the lines at the
 * current alpha.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScrollText : ScriptableObject
{
	public float speed;

	public float lineGap;

	public float alpha;

	private UnityScript.Lang.Array textLines;

	private Color[] textColors;

	private Rect[] textRects;

	private GUIStyle style;

	private Color color1;

	private Color color2;

	private float oy;

	private float cy;

	/// <summary>
	/// Total height of all lines plus their gaps, summed by LoadText; it is never reset, so a
	/// second LoadText adds to it.
	/// </summary>
	private float th;

	public ScrollText()
	{
	}

	public static ScrollText NewInstance()
	{
		return ScriptableObject.CreateInstance("ScrollText") as ScrollText;
	}

	public virtual void Awake()
	{
		style = new GUIStyle();
		string path = ((!VDisplay.retina) ? "Fonts/SpaceAge39" : "Fonts/SpaceAge78");
		style.font = Resources.Load(path) as Font;
		color1 = Utilities.NewColorRGB(196, 143, 0);
		color2 = Utilities.NewColorRGB(255, 255, 255);
		// Starts the text 50 ppu below the bottom edge of the screen.
		oy = VDisplay.height + 50 * VDisplay.ppu;
		speed = 0.5f;
		cy = oy;
		alpha = 1f;
	}

	public virtual void LoadText(string path)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		if (textAsset == null)
		{
			Debug.Log("Text file '" + path + " not found in Assets/Resources");
		}
		string text = textAsset.text;
		textLines = text.Split('\n');
		textColors = new Color[textLines.length];
		textRects = new Rect[textLines.length];
		for (int i = 0; i < textLines.length; i++)
		{
			string line = textLines[i] as string;
			line = line.Trim();
			// A leading "#" marks a highlighted line: the marker is dropped and the line uses
			// color1.
			if (line.Length > 0 && line.StartsWith("#"))
			{
				textLines[i] = line.Substring(1);
				textColors[i] = color1;
			}
			else
			{
				textColors[i] = color2;
			}
			line = textLines[i] as string;
			Vector2 size = style.CalcSize(new GUIContent(line));
			// Centers each line horizontally; Scroll sets its Y later.
			textRects[i] = new Rect(VDisplay.width / 2 - size.x / 2f, 0f, size.x, size.y);
			th += size.y + lineGap * VDisplay.ppu;
		}
	}

	public virtual void DrawText()
	{
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		for (int i = 0; i < textLines.length; i++)
		{
			string text = textLines[i] as string;
			Rect rect = textRects[i];
			style.normal.textColor = textColors[i];
			GUI.Label(rect, text, style);
		}
		color = GUI.color;
		color.a = 1f;
		GUI.color = color;
	}

	public virtual void Scroll()
	{
		// Stops once the text's bottom edge reaches 30 ppu below the screen middle. Example:
		// height 480, ppu 1 and th 1000 stop at cy = -730, which puts the bottom at 270.
		if (cy > 0f - th + VDisplay.height / 2 + 30f * VDisplay.ppu)
		{
			cy -= speed * VDisplay.ppu;
			float y = cy;
			for (int i = 0; i < textLines.length; i++)
			{
				textRects[i].y = y;
				y += textRects[i].height + lineGap * VDisplay.ppu;
			}
		}
	}
}
