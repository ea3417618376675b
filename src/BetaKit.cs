/*
 * Beta-testing overlay that draws a rotated watermark along the right screen edge. On key-up it
 * handles three keys: Ctrl+M toggles a note text area and pauses game time, Ctrl+S saves a
 * screenshot with a fading confirmation, and Ctrl+Backspace clears the note. Start sizes every
 * rectangle from VDisplay, so it must run before OnGUI draws. Update drives the fade that OnGUI
 * draws.
 */
using UnityEngine;

[System.Serializable]
public class BetaKit : MonoBehaviour
{
	public string betamark;
	public Color color;

	private bool snapshotKeyPressed;
	private bool messageKeyPressed;
	private bool showMessage;
	private Rect messageRect;
	private string message;
	private float alpha;
	private bool showSaveInfo;
	private float st;
	private Rect saveRect;
	private GUIStyle style;
	private Rect betaRect;
	private Vector2 pivot;
	private bool cursorToEnd;
	private Font font;

	public BetaKit()
	{
		betamark = "© 2012 CYLETOR - BETA VERSION - ONLY FOR TESTING PURPOSES";
		color = Color.red;
	}

	public virtual void Start()
	{
		int ppu = VDisplay.ppu;
		var fontName = !VDisplay.retina ? "Fonts/Arial15" : "Fonts/Arial30";
		font = Resources.Load(fontName) as Font;
		message = string.Empty;
		messageRect = new Rect(5 * ppu, VDisplay.height - 42 * ppu, VDisplay.width - 10 * ppu, 37 * ppu);
		saveRect = new Rect(5 * ppu, VDisplay.height - 64 * ppu, VDisplay.width - 10 * ppu, 20 * ppu);
		// The rectangle is centered on the pivot: x + width/2 = VDisplay.width - 10·ppu and y +
		// 10·ppu = VDisplay.height/2, so rotating about the pivot turns the text in place into a
		// vertical strip.
		betaRect = new Rect(VDisplay.width - VDisplay.height / 2 - 10 * ppu, VDisplay.height / 2 - 10 * ppu, VDisplay.height, 20 * ppu);
		pivot = new Vector2(VDisplay.width - 10 * ppu, VDisplay.height / 2);
		alpha = 1;
		style = new GUIStyle();
		style.alignment = TextAnchor.MiddleCenter;
	}

	public virtual void Update()
	{
		if (showSaveInfo)
		{
			var elapsed = Time.realtimeSinceStartup - st;
			if (elapsed >= 0.5) alpha = 1;
			if (elapsed >= 3) showSaveInfo = false;
			// This runs after the 0.5 s step, so from 1 s on the fade wins. Alpha falls from 1 at
			// 1 s to 0 at 3 s, for example 0.5 at 2 s. Real time keeps the fade moving while
			// timeScale is 0.
			if (elapsed >= 1) alpha = 1 - (elapsed - 1) / 2;
		}
	}

	public virtual void OnGUI()
	{
		GUI.depth = 0;
		style.normal.textColor = color;
		GUI.skin.font = font;
		GUI.skin.settings.cursorFlashSpeed = 1;

		// beta text
		GUIUtility.RotateAroundPivot(270, pivot);
		GUI.Label(betaRect, betamark, style);
		// Undoing the rotation restores the GUI matrix for the controls drawn after it.
		GUIUtility.RotateAroundPivot(-270, pivot);
		GUI.color = Color.white;

		// message text area
		if (showMessage)
		{
			GUI.FocusControl("message");
			GUI.SetNextControlName("message");
			message = GUI.TextArea(messageRect, message, 1024);
			GUI.FocusControl("message");
			if (!cursorToEnd)
			{
				var textField = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;
				// A point far past any text puts the caret after the last character; cursorToEnd
				// limits this to a single call.
				if (textField != null) textField.MoveCursorToPosition(new Vector2(5555, 5555));
				cursorToEnd = true;
			}
		}

		// check for keypress
		Event e = Event.current;
		if (e.type == EventType.KeyUp)
		{
			if (e.keyCode == KeyCode.M && e.control)
			{
				showMessage = !showMessage;

				if (showMessage)
				{
					GUI.FocusControl("message");
				}
				// Game time stops while the note is open and resumes at normal speed when it
				// closes.
				Time.timeScale = showMessage ? 0 : 1;
			}
			if (e.keyCode == KeyCode.S && e.control)
			{
				var name = SaveSnapshot();

				alpha = 0;
				showSaveInfo = true;
				st = Time.realtimeSinceStartup;
			}
			if (e.keyCode == KeyCode.Backspace && e.control)
			{
				message = string.Empty;
			}
		}

		// save message
		if (showSaveInfo)
		{
			var gc = GUI.color;
			gc.a = alpha;
			GUI.color = gc;
			GUI.Label(saveRect, "SCREENSHOT SAVED", style);
			gc = GUI.color;
			gc.a = 1;
			GUI.color = gc;
		}
	}

	private string SaveSnapshot()
	{
		string name = null;
		// The file name is the real time since startup in seconds with two decimals, e.g.
		// "12.34.png", so it moves on while game time is stopped; two saves within the same
		// hundredth overwrite each other.
		name = Time.realtimeSinceStartup.ToString("f2");
		name += ".png";
		Application.CaptureScreenshot("../../" + name);
		Debug.Log(name);
		return name;
	}
}
