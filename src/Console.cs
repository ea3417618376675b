/*
 * On-screen log console registered as Unity's log callback. It keeps the latest maxLines messages
 * with a parallel list of severity tags and, when toggled by a corner button, draws them in a
 * scroll view colored by severity. Awake sets up the lists and style before anything logs. Start
 * derives the layout from VDisplay and the measured height of one character.
 */
using System;
using Leap;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Console : MonoBehaviour
{
	[NonSerialized]
	public static Console instance;

	public Color logColor;
	public Color errorColor;
	public Color warningColor;

	private Rect switchRect;
	private Font font;
	private bool showConsole;
	private Rect consoleRect;
	private Vector2 scrollPosition;
	private Rect contentRect;
	private UnityScript.Lang.Array lines;
	private UnityScript.Lang.Array colors;
	private int currentLine;
	private int maxLines;
	private GUIStyle style;
	private float lineGap;
	private Rect lineRect;
	private float gap;
	private Rect boxRect;
	private Vector2 charSize;

	public Console()
	{
		logColor = Color.white;
		errorColor = Color.red;
		warningColor = Color.yellow;
		maxLines = 20;
	}

	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
		instance = this;
		Application.RegisterLogCallback(HandleLog);

		string fontName = "Fonts/Arial15";
		font = Resources.Load(fontName) as Font;
		
		style = new GUIStyle();
		style.font = font;

		lines = new UnityScript.Lang.Array();
		colors = new UnityScript.Lang.Array();

		Debug.Log("Console initialized");
	}

	public virtual void Start()
	{
		var width = VDisplay.width;
		var height = VDisplay.height;
		var ppu = VDisplay.ppu;
		
		var switchWidth = 30 * ppu;
		var switchHeight = 30 * ppu;
		gap = 10 * ppu;
		// The toggle button sits in the bottom-right corner; the log box, a quarter of the screen
		// high, sits just above it.
		switchRect = new Rect(width - switchWidth - gap, height - switchHeight - gap, switchWidth, switchHeight);

		var boxHeight = height / 4;
		boxRect = new Rect(gap, height - gap * 2 - boxHeight - switchHeight, width - gap * 2, boxHeight);
		consoleRect = new Rect(boxRect.x + gap, boxRect.y + gap, boxRect.width - gap * 2, boxRect.height - gap * 2);

		// calculate character size
		charSize = style.CalcSize(new GUIContent("A"));

		lineGap = 2 * ppu;
		// Content height is reserved for maxLines lines, each one character high plus the line gap.
		contentRect = new Rect(0, 0, consoleRect.width - switchWidth, (charSize.y + lineGap) * maxLines);
		scrollPosition = new Vector2(0, 0);
		lineRect = new Rect(0, 0, contentRect.width, charSize.y + lineGap);
	}

	public virtual void HandleLog(string logString, string stackTrace, LogType type)
	{
		// At capacity the oldest entry is dropped from both lists together, so each line keeps its
		// matching tag.
		if (lines.length >= maxLines)
		{
			lines.Shift();
			colors.Shift();
		}
		lines.Push(logString);
		// Scrolls so the newest line meets the bottom: 20 lines of 17 units in a 150-unit view
		// give y = 340 - 150 = 190.
		scrollPosition.y = (charSize.y + lineGap) * lines.length - consoleRect.height;

		switch (type)
		{
			case LogType.Error:
				colors.Push("error");
			break;
			case LogType.Warning:
				colors.Push("warning");
			break;
			default:
				colors.Push("log");
			break;
		}
	}

	public virtual void OnDestroy()
	{
		// Unregisters the handler so logging no longer calls into this destroyed component.
		Application.RegisterLogCallback(null);
	}

	public virtual void OnGUI()
	{
		GUI.depth = 0;

		// The button is drawn even while the console is hidden, so it can be reopened.
		if (GUI.Button(switchRect, string.Empty)) showConsole = !showConsole;
		if (!showConsole) return;

		GUI.Box(boxRect, string.Empty);
		scrollPosition = GUI.BeginScrollView(consoleRect, scrollPosition, contentRect);
		float y = 0;
		for (var i = 0; i < lines.length; i++)
		{
			var text = lines[i] as string;
			var color = colors[i] as string;
			switch (color)
			{
				case "error":
					style.normal.textColor = errorColor;
				break;
				case "warning":
					style.normal.textColor = warningColor;
				break;
				default:
					style.normal.textColor = logColor;
				break;
			}
			
			// Each line is placed one line height below the previous one inside the scroll
			// content.
			lineRect.y = y;
			GUI.Label(lineRect, text, style);
			y += lineRect.height;
		}
		GUI.EndScrollView();
	}
}
