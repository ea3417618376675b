/*
 * Shows one centred line of progress text: game completed at the last level, the number of the
 * next locked level, or, once no crowns are left, the last level's number. Awake publishes the
 * instance, sets the text to slide in from twice the screen width to x 0, and records whether all
 * crowns are already collected. UpdateText and UpdateText2 set the text and recentre its rect.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class MenuSubtitle : MenuOption
{
	[NonSerialized]
	public static MenuSubtitle instance;


	public Color color;


	[NonSerialized]
	private static GUIStyle titleStyle;


	private Rect textRect;


	private GUIStyle style;


	private bool initialized;


	private bool lastLevelUnlocked;


	public MenuSubtitle()
	{
		this.color = Color.white;
	}


	public override void Awake()
	{
		MenuSubtitle.instance = this;
		// The title style is static, loaded once and shared by every instance.
		if (titleStyle == null) {
			titleStyle = new GUIStyle();
			titleStyle.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "30" : "60")) as UnityEngine.Font;
		}
		if (style == null) {
			style = new GUIStyle();
			style.font = titleStyle.font;
			style.normal.textColor = color;
		}
		float screenWidth = VDisplay.width;
		textRect = new Rect(0, 0, 0, 0);
		SetOriginX(screenWidth * 2);
		SetEndX(0);
		lastLevelUnlocked = GameStatus.instance.crownsLeft == 0;
	}


	public override void DrawText()
	{
		GUI.Label(this.textRect, GetText(), this.style);
	}


	public override void SetY(float y)
	{
		base.SetY(y);
		textRect.y = y;
	}


	public override void UpdateText()
	{
		int level = GameStatus.instance.currentLevel;
		int maxLevel = GameSettings.instance.maxLevel;
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.lastLevelUnlocked, 0) && level != maxLevel) {
			return;
		}
		LevelStatus levelStatus = null;
		if (level == maxLevel) {
			SetText(Strings.instance.Get("GAME_COMPLETED"));
		}
		else if (level == maxLevel - 1) {
			SetText(string.Empty);
		}
		else {
			// Shows the template with %nl replaced by the next level's number, e.g. "5" after
			// level 4, only while that level is still locked.
			levelStatus = GameStatus.instance.GetStatusForLevelNumber(level + 1);
			if (levelStatus.locked) {
				string template = Strings.instance.Get(GetId());
				SetText(template.Replace("%nl", "" + (level + 1)));
			}
			else {
				SetText(string.Empty);
			}
		}
		Vector2 size = style.CalcSize(new GUIContent(GetText()));
		float screenWidth = VDisplay.width;
		// Centres the text: a 300-wide string on a 1024-wide screen starts at 362.
		textRect.x = screenWidth / 2 - size.x / 2;
		textRect.width = size.x;
		textRect.height = size.y;
	}


	public override void UpdateText2()
	{
		int level = GameStatus.instance.currentLevel;
		int maxLevel = GameSettings.instance.maxLevel;
		string text = GetText();
		if (level == maxLevel) {
			return;
		}
		// Once the last level's unlock has been shown, the next call clears the text.
		if (this.lastLevelUnlocked) {
			SetText(string.Empty);
		}
		else {
			if (text != string.Empty) {
				return;
			}
			// Fills only an empty subtitle: when no crowns remain it names the last level and sets
			// the flag, so the message shows once.
			if (GameStatus.instance.crownsLeft == 0) {
				string template = Strings.instance.Get(GetId());
				SetText(template.Replace("%nl", "" + maxLevel));
				lastLevelUnlocked = true;
			}
			Vector2 size = style.CalcSize(new GUIContent(GetText()));
			float screenWidth = VDisplay.width;
			textRect.x = screenWidth / 2 - size.x / 2;
			textRect.width = size.x;
			textRect.height = size.y;
		}
	}

}
