/*
 * Lays out three localized warning lines centered on screen, using a font twice as large on retina
 * displays. The constructor measures each text and fixes the rects once; Draw only emits the
 * labels, so it must be called during an OnGUI pass.
 */
using System;
using UnityEngine;

[Serializable]
public class BadResolution : ScriptableObject {

	private GUIStyle style;
	private Rect rect1;
	private Rect rect2;
	private Rect rect3;
	
	private String text1;
	private String text2;
	private String text3;
	
	public BadResolution () {

		String name = "Fonts/SpaceAge" + (!VDisplay.retina ? "21" : "42");
		style = new GUIStyle();
		style.font = Resources.Load(name) as Font;
		style.normal.textColor = Color.white;
		
		text1 = Strings.instance.Get("BADRES_1");
		text2 = Strings.instance.Get("BADRES_2");
		text3 = Strings.instance.Get("BADRES_3");
		
		
		Vector2 sx = style.CalcSize(new GUIContent(text1));
		
		rect1 = new Rect(
			VDisplay.width/2 - sx.x/2, VDisplay.height/2 - sx.y - (2*VDisplay.ppu),
			sx.x, sx.y
		);
		
		sx = style.CalcSize(new GUIContent(text2));
		rect2 = new Rect(
			VDisplay.width/2 - sx.x/2, VDisplay.height/2 + (2*VDisplay.ppu),
			sx.x, sx.y
		);

		sx = style.CalcSize(new GUIContent(text3));
		rect3 = new Rect(
			VDisplay.width/2 - sx.x/2, rect2.y + rect2.height + (12*VDisplay.ppu),
			sx.x, sx.y
		);
		
	}
	
	public void Draw () {
		GUI.Label(rect1, text1, style);
		GUI.Label(rect2, text2, style);
		GUI.Label(rect3, text3, style);
	}
}
