/*
 * Turns the first tracked hand's pointable into an on-screen pointer. Update picks a pointable and
 * intersects its ray with the first calibrated screen. It writes the hit into the static position
 * and screenPosition fields and sets showing. OnGUI draws a pulsing pointer at position, plus a
 * spinner whose cutoff follows spinAlpha. The static fields let other scripts read the pointer and
 * gesture flags. inactivityTime grows while no hand or no valid pointable is found.
 */
using System;
using UnityEngine;
using Leap;

public class LeapMouse : MonoBehaviour
{	
	[NonSerialized]
	public static LeapMouse instance;
	[NonSerialized]
	public static Vector3 screenPosition = Vector3.zero;
	public Texture pointer;
	public bool disableOnStart;
	public Color color;
	public float width;
	public float height;
	[HideInInspector]
	public float inactivityTime;
	public Material material;
	[NonSerialized]
	public static float timeToSelect = 1.2f;
	[NonSerialized]
	public static bool swipeGesture;
	[NonSerialized]
	public static bool showing;
	[NonSerialized]
	public static bool tapGesture;
	[NonSerialized]
	public static float leapFocusStartTime;
	[NonSerialized]
	public static Vector3 position = Vector3.zero;

	// Local runtime vars
	private Rect rect;
	private float st;
	private float alpha;
	private float sign;
	/// <summary>
	/// Id of the pointable being followed when a hand has several, or -1 when none is locked. This
	/// keeps the pointer on one finger.
	/// </summary>
	private int lastId;
	private float smoothedX;
	private float smoothedY;
	private float smoothing;
	/// <summary>
	/// Consecutive frames with an invalid pointable; the pointer is hidden once this reaches 30.
	/// </summary>
	private int invalidFrames;
	private float lastTime;
	[HideInInspector]
	public float spinAlpha;
	private Rect spinRect;
	
	public LeapMouse()
	{
		this.color = Color.white;
		this.width = 50;
		this.height = 50;
		// Pulse alpha starts at the colour's alpha, and sign -1 makes it fall first.
		alpha = color.a;
		sign = -1;
		lastId = -1;
		smoothing = 0.05f;
	}
	
	public virtual void Awake()
	{
		LeapMouse.instance = this;
		this.rect = new Rect(0, 0, width * VDisplay.ppu, height * VDisplay.ppu);
		this.spinRect = new Rect(0, 0, 80 * VDisplay.ppu, 80 * VDisplay.ppu);
		this.enabled = !this.disableOnStart;
	}
	
	public virtual void Start()
	{}
	
	public virtual void OnGUI()
	{
		if (!LeapMouse.showing)
			return;
		GUI.depth = -10;
		GUI.color = this.color;
		Color guiColor = GUI.color;
		guiColor.a = this.alpha;
		GUI.color = guiColor;
		// Centres the pointer texture on position.
		rect.x = LeapMouse.position.x - rect.width / 2;
		rect.y = LeapMouse.position.y - rect.height / 2;
		GUI.DrawTexture(this.rect, this.pointer);
		// The pointer is drawn for every GUI event, while the spinner goes through
		// Graphics.DrawTexture only on Repaint.
		if (Event.current.type != EventType.Repaint)
			return;
		if (spinAlpha < 0)
			return;
		spinRect.x = LeapMouse.position.x - spinRect.width / 2;
		spinRect.y = LeapMouse.position.y - spinRect.height / 2;
		// Cutoff is 1 minus spinAlpha, so spinAlpha 0.25 gives cutoff 0.75; a negative spinAlpha
		// skips the spinner entirely.
		material.SetFloat("_Cutoff", 1f - spinAlpha);
		Graphics.DrawTexture(spinRect, material.mainTexture, material);
	}
	
	public virtual void Update()
	{
		var leapMotion = LeapMotion.instance;
		leapMotion.EarlyUpdate();
		if (!leapMotion.isConnected)
		{
			LeapMouse.showing = false;
		}
		else
		{
			// Alpha moves 1/1.5 per second and bounces between 0.3 and 1, so each 0.7 swing takes
			// about 1.05 seconds.
			alpha += Time.deltaTime / 1.5f * sign;
			if (alpha < 0.3f)
			{
				alpha = 0.3f;
				sign = -sign;
			}
			if (alpha > 1f)
			{
				alpha = 1f;
				sign = -sign;
			}
			var shouldReturn = false;
			if (!leapMotion.frame.Hands.Empty)
			{
				var hand = leapMotion.frame.Hands[0];
				var pointables = hand.Pointables;
				Pointable p = null;
				// With several pointables, the one matching lastId is kept. If it has vanished,
				// the first one is used and lastId is cleared, so the next frame locks onto the
				// new first pointable. With a single pointable, lastId is not touched.
				if (pointables != null && pointables.Count > 1)
				{
					if (lastId >= 0)
					{
						Pointable q = null;
						for (int i = 0; i < pointables.Count; ++i)
						{
							var p1 = hand.Pointables[i];
							if (p1.Id == lastId)
							{
								q = p1;
								break;
							}
						}
						if (q != null)
						{
							p = q;
						}
						else
						{
							p = hand.Pointables[0];
							lastId = -1;
						}
						
					}
					else
					{
						p = hand.Pointables[0];
						lastId = p.Id;
					}
				}
				else
				{
					p = hand.Pointables[0];
				}
				if (p != null&& p.IsValid)
				{
					
					var screen = leapMotion.controller.CalibratedScreens[0];
					if (screen != null && screen.IsValid)
					{
						var position = p.StabilizedTipPosition;
						var direction = p.Direction;
						// Normalized screen coordinates are scaled to the display, e.g. v.x 0.5 on
						// a 1920-wide display gives x 960.
						var v = screen.Intersect(position, direction, true, 1.2f);
						LeapMouse.screenPosition.x = v.x * VDisplay.width;
						LeapMouse.screenPosition.y = v.y * VDisplay.height;
						LeapMouse.position.x = LeapMouse.screenPosition.x;
						LeapMouse.position.y = VDisplay.height - LeapMouse.screenPosition.y;
						LeapMouse.showing = true;
						UnityEngine.Screen.showCursor = false;
						invalidFrames = 0;
						// A valid hit restarts the inactivity clock.
						ResetTime();
					}
					
				}
				else
				{
					invalidFrames++;
					if (invalidFrames >= 30)
						LeapMouse.showing = false;
					// Marks frames with no usable pointer, so real time since the last update is
					// added to inactivityTime below.
					shouldReturn = true;
				}
				
			}
			else
			{
				LeapMouse.showing = false;
				shouldReturn = true;
			}
			if (shouldReturn)
			{
				var dt = Time.realtimeSinceStartup - lastTime;
				inactivityTime += dt;
				lastTime = Time.realtimeSinceStartup;
			}
		}
	}

	public virtual void ResetTime()
	{
		inactivityTime = 0;
		lastTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Re-enabling hides the pointer until a frame yields a valid hit.
	/// </summary>
	public virtual void OnEnable()
	{
		LeapMouse.showing = false;
	}
}
