/*
 * Shows a banner at the top of the screen when the Leap Motion device drops out, and a
 * confirmation when it comes back. Update polls LeapMotion.instance every frame and only moves the
 * state machine into its starting states. OnGUI then draws the current state and advances it
 * through the fades. Both methods share st, the real-time start of the current state, so fades run
 * on Time.realtimeSinceStartup and ignore time scale. States are 0 hidden, 1 disconnect fade-in, 2
 * disconnect pulsing, 3 reconnect fade-in and 4 reconnect fade-out.
 */
using UnityEngine;

public class LeapConnection : MonoBehaviour
{
	
	public Texture backTexture;
	
	// Base
	public Texture baseTexture;
	public Texture baseTexture_2x;
	
	// Ticks
	public Texture tickTexture;
	public Texture tickTexture_2x;
	
	// Cross
	public Texture crossTexture;
	public Texture crossTexture_2x;

	// Runtime variables
	private Rect rect;
	/// <summary>
	/// Current banner state, 0 to 4. Update sets it to 1 or 3 and OnGUI moves it on from there.
	/// </summary>
	private int state;
	/// <summary>
	/// Real time when the current state began; OnGUI measures each fade from it.
	/// </summary>
	private float st;
	private float alpha;
	private float alphaDuration;
	/// <summary>
	/// Consecutive frames without a connection; reset to zero on any connected frame.
	/// </summary>
	private int framesDisconnected;
	private int connections;
	private Rect backRect;
	private GUIStyle style;
	private GUIStyle style2;
	private Rect label1Rect;
	private Rect label1bRect;
	private Rect label2Rect;
	private Rect label3Rect;
	private string label1Text;
	private string label1bText;
	private string label2Text;
	private string label3Text;
	
	public LeapConnection()
	{
		// One second: state 1 fades over this time, and states 3 and 4 over twice it.
		this.alphaDuration = 1f;
	}

	public virtual void Awake()
	{
		this.SetupTextures();
		// Layout constants are doubled on retina, e.g. the icon sits at x 80 and the back band is
		// 270 pixels tall instead of 40 and 135.
		var factor = !VDisplay.retina ? 1 : 2;
		this.rect = new Rect(40 * factor, 0, this.baseTexture.width, this.baseTexture.height);
		this.backRect = new Rect(0, 0, VDisplay.width, 135 * factor);
		var fontName = "Fonts/SpaceAge" + (!VDisplay.retina ? "24" : "48");
		this.style = new GUIStyle();
		this.style.font = Resources.Load(fontName) as Font;
		this.style.normal.textColor = Color.white;
		fontName = "Fonts/SpaceAge" + (!VDisplay.retina ? "21" : "42");
		this.style2 = new GUIStyle();
		this.style2.font = Resources.Load(fontName) as Font;
		this.style2.normal.textColor = new Color(0.75f, 0.75f, 0.75f);
	}

	public virtual void SetupTextures()
	{
		// Must run before the Rect setup in Awake, which reads baseTexture.width. The 2x textures
		// replace the plain ones only when assigned, and the 2x fields are then cleared so only
		// the base, tick and cross fields are used afterwards.
		if (VDisplay.retina)
		{
			this.baseTexture = this.baseTexture_2x ? this.baseTexture_2x : this.baseTexture;
			this.tickTexture = this.tickTexture_2x ? this.tickTexture_2x : this.tickTexture;
			this.crossTexture = this.crossTexture_2x ? this.crossTexture_2x : this.crossTexture;
		}
		this.baseTexture_2x = null;
		this.tickTexture_2x = null;
		this.crossTexture_2x = null;
	}

	public virtual void Start()
	{
		this.label1Text = Strings.instance.Get("LEAP_1");
		this.label2Text = Strings.instance.Get("LEAP_2");
		this.label3Text = Strings.instance.Get("LEAP_3");
		this.label1bText = Strings.instance.Get("LEAP_1B");
		var size = this.style.CalcSize(new GUIContent(this.label1Text));
		// Label 1 sits right of the icon with a 40 ppu gap. Label 2 is 8 ppu below it and label 3
		// is 4 ppu below label 2, each sized by CalcSize for its font. Label 1b reuses label 1's
		// origin because it is drawn in its place.
		this.label1Rect = new Rect(this.rect.x + this.rect.width + 40 * VDisplay.ppu, 27 * VDisplay.ppu, size.x, size.y);
		size = this.style2.CalcSize(new GUIContent(this.label2Text));
		this.label2Rect = new Rect(this.label1Rect.x, this.label1Rect.y + this.label1Rect.height + 8 * VDisplay.ppu, size.x, size.y);
		size = this.style2.CalcSize(new GUIContent(this.label3Text));
		this.label3Rect = new Rect(this.label2Rect.x, this.label2Rect.y + this.label2Rect.height + 4 * VDisplay.ppu, size.x, size.y);
		size = this.style.CalcSize(new GUIContent(this.label1bText));
		this.label1bRect = new Rect(this.label1Rect.x, this.label1Rect.y, size.x, size.y);
		// On screens narrower than 1024 pixels the component disables itself, which stops Update
		// and OnGUI.
		if (Screen.width < 1024)
			this.enabled = false;
	}

	public virtual void Update()
	{
		var leapMotion = LeapMotion.instance;
		leapMotion.EarlyUpdate();
		if (!leapMotion.isConnected)
		{
			this.framesDisconnected++;
			// Equality rather than >= makes the banner start only once per outage, after about one
			// second at 60 frames per second; the counter keeps counting past 60.
			if (this.framesDisconnected == 60)
			{
				this.st = Time.realtimeSinceStartup;
				this.state = 1;
			}
		}
		else
		{
			this.framesDisconnected = 0;
			// Starts the reconnect banner only on a connected frame where wasConnected is false.
			// Each such frame is added to connections.
			if (!leapMotion.wasConnected)
			{
				this.connections++;
				this.st = Time.realtimeSinceStartup;
				this.state = 3;
			}
		}
	}

	/// <summary>
	/// Replaces only the alpha of GUI.color, keeping its tint, for every GUI draw that follows.
	/// </summary>
	private static void SetGUIAlpha(float value)
	{
		Color color = GUI.color;
		color.a = value;
		GUI.color = color;
	}

	public virtual void OnGUI()
	{
		// Drawing and all state changes happen only on Repaint, so the fades advance once per
		// drawn frame.
		if (Event.current.type != EventType.Repaint)
			return;
		if (Game.instance.exiting || Game.instance.loading)
			return;
		GUI.depth = 0;
		float dt = Time.realtimeSinceStartup - this.st;
		if (this.state == 1)
		{
			// Linear fade-in, e.g. dt 0.5 gives alpha 0.5. At alpha 1 the banner moves to the
			// pulsing state 2.
			this.alpha = dt / this.alphaDuration;
			SetGUIAlpha(this.alpha);
			GUI.DrawTexture(this.backRect, this.backTexture);
			GUI.DrawTexture(this.rect, this.baseTexture);
			GUI.Label(this.label1Rect, this.label1Text, this.style);
			GUI.Label(this.label2Rect, this.label2Text, this.style2);
			GUI.Label(this.label3Rect, this.label3Text, this.style2);
			GUI.DrawTexture(this.rect, this.crossTexture);
			if (this.alpha >= 1f)
			{
				this.st = Time.realtimeSinceStartup;
				this.state = 2;
			}
		}
		else if (this.state == 2)
		{
			SetGUIAlpha(1f);
			GUI.DrawTexture(this.backRect, this.backTexture);
			GUI.DrawTexture(this.rect, this.baseTexture);
			GUI.Label(this.label1Rect, this.label1Text, this.style);
			GUI.Label(this.label2Rect, this.label2Text, this.style2);
			GUI.Label(this.label3Rect, this.label3Text, this.style2);
			// PingPong(dt, 1) runs 0→1→0 over two seconds, so the cross's alpha swings between 1
			// and 0.5. State 2 has no exit here and lasts until Update sees a connection.
			var alpha = Mathf.Lerp(1f, 0.5f, Mathf.PingPong(dt, 1));
			SetGUIAlpha(alpha);
			GUI.DrawTexture(this.rect, this.crossTexture);
			
		}
		else if (this.state == 3)
		{
			SetGUIAlpha(1f);
			GUI.DrawTexture(this.backRect, this.backTexture);
			GUI.DrawTexture(this.rect, this.baseTexture);
			// The back band and base stay opaque; only the label and tick fade, over two seconds
			// (dt 1 gives 0.5).
			this.alpha = dt / (this.alphaDuration * 2);
			SetGUIAlpha(this.alpha);
			GUI.Label(this.label1Rect, this.label1bText, this.style);
			GUI.DrawTexture(this.rect, this.tickTexture);
			if (this.alpha >= 1f)
			{
				this.st = Time.realtimeSinceStartup;
				this.state = 4;
			}
		}
		else if (this.state == 4)
		{
			// Everything fades out over two seconds. Once dt reaches 2, alpha is at most 0 and the
			// banner hides.
			this.alpha = 1f - dt / (this.alphaDuration * 2);
			SetGUIAlpha(this.alpha);
			GUI.DrawTexture(this.backRect, this.backTexture);
			GUI.DrawTexture(this.rect, this.baseTexture);
			GUI.Label(this.label1Rect, this.label1bText, this.style);
			GUI.DrawTexture(this.rect, this.tickTexture);
			if (this.alpha <= 0)
				this.state = 0;
		}
	}
}
