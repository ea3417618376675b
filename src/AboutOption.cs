/*
 * Builds a block of centered text lines from one localized string and draws it as a menu entry
 * with no glow or base. Awake splits the string on "$", colors lines that start with "#" amber
 * with the "#" removed, and measures every line. SetY must run before DrawText, because it gives
 * each rect its vertical place.
 */
using System;
using UnityEngine;

[Serializable]
public class AboutOption : MenuOption3 {
	
	private UnityScript.Lang.Array textLines;
	
	private Color[] textColors;
	
	private Rect[] textRects;
	
	private GUIStyle thisStyle;
	
	public override void Awake () {
		thisStyle = new GUIStyle();
		
		String name = "Fonts/SpaceAge" + (!VDisplay.retina ? "30" : "60");
		thisStyle.font = Resources.Load(name) as Font;

		String theString = Strings.instance.Get(id);
		textLines = theString.Split(new char[] { "$"[0] });
		
		textColors = new Color[textLines.length];
		textRects = new Rect[textLines.length];

		for (int i = 0; i < textLines.length; i++) {
			String str = textLines[i] as String;
			str = str.Trim();

			// Only the "#" branch writes the trimmed text back, so other lines keep their
			// surrounding spaces for measuring and drawing.
			if (str.Length > 0 && str.StartsWith("#")) {
				textLines[i] = str.Substring(1);
				textColors[i] = new Color(0.76862746f, 0.56078434f, 0, 1);
			} else {
				textColors[i] = new Color(1, 1, 1, 1);
			}
			
			str = textLines[i] as String;
			Vector2 size = thisStyle.CalcSize(new GUIContent(str));
			// The x value centers the line on VDisplay.width; y stays 0 until SetY stacks the
			// lines.
			textRects[i] = new Rect(VDisplay.width/2 - size.x/2, 0, size.x, size.y);
		}
	}
	
	public override void Init () {
		
	}

	public override void DrawGlow () {
		
	}
	
	public override void DrawBase () {
		
	}

	public override void SetY (float y) {
		base.SetY(y);
		float linePadding = -1;
		
		
		float yOffset = y;
		for (int i = 0; i < textLines.length; i++) {
			textRects[i].y = yOffset;
			// A padding of -1 overlaps each line by one unit: two 30-high lines from y = 100 sit
			// at 100 and 129.
			yOffset += textRects[i].height + linePadding;
		}
	}

	public override void DrawText () {

		for (int i = 0; i < textLines.length; i++) {
			String str = textLines[i] as String;
			
			Rect rect = textRects[i];
			Color color = textColors[i];
			
			thisStyle.normal.textColor = color;
			GUI.Label(rect, str, thisStyle);
		}
	}
}
