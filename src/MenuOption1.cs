/*
 * Draws one menu button with Unity's immediate-mode GUI as a three-part strip (left cap, stretched
 * center, right cap) in base, hover and glow variants, plus a connecting line, a centered label
 * and an optional icon. SetY is the layout step: it chooses retina textures, computes every rect
 * from the option size and VDisplay.ppu, and sets the slide origin and end so odd options come in
 * from the right and others from the left. Each frame the Draw methods place pieces at the
 * animated x from the base class. DrawHover decides focus from the mouse, the LeapMouse pointer or
 * touch, and IsSelected turns that focus into a click, tap or Leap dwell selection.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MenuOption1 : MenuOption {
	/// <summary>
	/// Shared by every instance; it is built once, on first use, in RectForButtonText.
	/// </summary>
	[System.NonSerialized]
	static GUIStyle optionStyle;

	/// <summary>
	/// Each piece has a 2x variant that SetupTextures swaps in on retina displays.
	/// </summary>
	public Texture leftTexture;
	public Texture leftTexture2x;
	public Texture leftHoverTexture;
	public Texture leftHoverTexture2x;
	public Texture leftGlowTexture;
	public Texture leftGlowTexture2x;

	public Texture centerTexture;
	public Texture centerTexture2x;
	public Texture centerHoverTexture;
	public Texture centerHoverTexture2x;
	public Texture centerGlowTexture;
	public Texture centerGlowTexture2x;

	public Texture rightTexture;
	public Texture rightTexture2x;
	public Texture rightHoverTexture;
	public Texture rightHoverTexture2x;
	public Texture rightGlowTexture;
	public Texture rightGlowTexture2x;

	public Texture lineTexture;
	public Texture lineTexture2x;

	//base
	Rect textRect;
	Rect buttonRect;
	Rect leftRect, centerRect, rightRect;

	//hover
	Rect leftHoverRect, centerHoverRect, rightHoverRect;

	/// <summary>
	/// Chooses the side the button slides in from, along with its hover, line and icon offsets in
	/// SetY.
	/// </summary>
	public bool oddOption;
	public bool selectable;
	public bool visible;

	//line
	Rect lineRect;
	float lineOffset;

	//glow
	Rect leftGlowRect, centerGlowRect, rightGlowRect;
	float glowOffsetX, glowOffsetY;

	//icon
	Rect iconRect;
	float iconOffsetX, iconOffsetY;
	UnityScript.Lang.Array thisIcons;
	int iconsCount;

	//style and text
	GUIStyle style;
	string thisText;

	float sw, hgap, iconWidth, leftHoverOffsetX;
	/// <summary>
	/// Scale modes are stored as ints and cast back to ScaleMode when drawing.
	/// </summary>
	int glowScaleMode, hoverScaleMode, baseScaleMode;

	/// <summary>
	/// True when the last DrawHover found the Leap pointer, not the mouse, over the button. It
	/// starts the dwell timer on the first such frame and routes IsSelected to Leap handling.
	/// </summary>
	bool leapFocusedInLastFrame;

	public MenuOption1() {
		selectable = true;
		visible = true;
	}

	public override void Awake() {
		base.Awake();
		// Cached after base.Awake has built the sorted icon textures.
		thisIcons = GetIcons();
		iconsCount = thisIcons.length;
	}

	/// <summary>
	/// `!tex` uses Unity's object truth test, so an unassigned 2x texture falls back to 1x. The 2x
	/// fields are then cleared, so a later call keeps the textures already chosen.
	/// </summary>
	public virtual void SetupTextures() {
		if (VDisplay.retina) {
			leftTexture = !leftTexture2x ? leftTexture : leftTexture2x;
			leftHoverTexture = !leftHoverTexture2x ? leftHoverTexture : leftHoverTexture2x;
			leftGlowTexture = !leftGlowTexture2x ? leftGlowTexture : leftGlowTexture2x;
			centerTexture = !centerTexture2x ? centerTexture : centerTexture2x;
			centerHoverTexture = !centerHoverTexture2x ? centerHoverTexture : centerHoverTexture2x;
			centerGlowTexture = !centerGlowTexture2x ? centerGlowTexture : centerGlowTexture2x;
			rightTexture = !rightTexture2x ? rightTexture : rightTexture2x;
			rightHoverTexture = !rightHoverTexture2x ? rightHoverTexture : rightHoverTexture2x;
			rightGlowTexture = !rightGlowTexture2x ? rightGlowTexture : rightGlowTexture2x;
			lineTexture = !lineTexture2x ? lineTexture : lineTexture2x;
		}

		leftTexture2x = null;
		leftHoverTexture2x = null;
		leftGlowTexture2x = null;
		centerTexture2x = null;
		centerHoverTexture2x = null;
		centerGlowTexture2x = null;
		rightTexture2x = null;
		rightHoverTexture2x = null;
		rightGlowTexture2x = null;
		lineTexture2x = null;
	}

	public override void Init() {
		base.Init();
		//label
		thisText = GetText();
	}

	public override void DrawGlow() {
		if (!visible) return;
		// Glow is skipped on iPhone and Android.
		if (Platform.iPhone || Platform.android) return;
		//left
		leftGlowRect.x = GetX() - glowOffsetX;
		GUI.DrawTexture(leftGlowRect, leftGlowTexture);

		//center
		if (centerGlowTexture) {
			centerGlowRect.x = leftGlowRect.x + leftGlowRect.width;
			GUI.DrawTexture(centerGlowRect, centerGlowTexture, (ScaleMode)glowScaleMode);
		}

		//right
		if (rightGlowTexture) {
			rightGlowRect.x = centerGlowRect.x + centerGlowRect.width;
			GUI.DrawTexture(rightGlowRect, rightGlowTexture);
		}
	}

	public override void DrawBase() {
		if (!visible) return;
		//left
		leftRect.x = GetX();
		GUI.DrawTexture(leftRect, leftTexture);

		//center
		if (centerTexture) {
			centerRect.x = leftRect.x + leftRect.width;
			GUI.DrawTexture(centerRect, centerTexture, (ScaleMode)baseScaleMode);
		}

		//right
		if (rightTexture) {
			rightRect.x = centerRect.x + centerRect.width;
			GUI.DrawTexture(rightRect, rightTexture);
		}

		//line
		if (lineTexture) {
			// The line is drawn at 30% alpha. GUI.color alpha is then set to 1, not back to its
			// earlier value.
			float alpha = 0.3f;
			Color lineColor = GUI.color;
			lineColor.a = alpha;
			GUI.color = lineColor;
			lineRect.x = leftRect.x + lineOffset;
			GUI.DrawTexture(lineRect, lineTexture);
			alpha = 1;
			lineColor = GUI.color;
			lineColor.a = alpha;
			GUI.color = lineColor;
		}
	}

	public override void DrawHover() {
		if (!visible) return;
		if (!selectable) return;
		// While the option is still sliding, hover is off and the Leap spinner and dwell tracking
		// are reset.
		if (!Done())
		{
			LeapMouse.instance.spinAlpha = 0;
			leapFocusedInLastFrame = false;
			return;
		}
		bool hover = false;
		bool leapFocus = false;
		if(Platform.computer) {
			// mouse focus
			hover = buttonRect.Contains(Mouse.currentPosition) && Screen.showCursor;
			if(!hover) {
				leapFocus = LeapMouse.showing && buttonRect.Contains(LeapMouse.position);
				hover = leapFocus;
				if (hover)
				{
					// The dwell timer starts on the first frame the Leap pointer enters the
					// button.
					if (!leapFocusedInLastFrame) LeapMouse.leapFocusStartTime = Time.realtimeSinceStartup;
				}
				else if (leapFocusedInLastFrame) LeapMouse.instance.spinAlpha=0;
			}
			leapFocusedInLastFrame = leapFocus;
		} else {
			// On touch devices, hover means a finger is down inside the button.
			hover = VDisplay.FingerDown() && buttonRect.Contains(VDisplay.currentPosition);
		}
		SetFocused(hover);
		if(hover)
		{
			if (leapFocus)
			{
				// set the alpha value of the spinning selection wheel
				float time = Time.realtimeSinceStartup;
				// Mathf.Lerp clamps its factor, so alpha ramps from 0 to 1 over timeToSelect; with
				// 2 s and 1 s elapsed it is 0.5. This same alpha fades the hover textures drawn
				// below.
				float alpha = Mathf.Lerp(0, 1, (time - LeapMouse.leapFocusStartTime) / LeapMouse.timeToSelect);
				Color c = GUI.color;
				GUI.color = c = new Color(c.r, c.g, c.b, alpha);
				LeapMouse.instance.spinAlpha = GUI.color.a;
			}

		}

		if (hover) { //left
			leftHoverRect.x = leftRect.x + leftHoverOffsetX;
			GUI.DrawTexture(leftHoverRect, leftHoverTexture);

			//center
			if (centerHoverTexture) {
				// The center hover begins after the left hover plus its offset, which is -109*ppu
				// for odd options and 0 otherwise.
				centerHoverRect.x = leftRect.x + (leftHoverRect.width + leftHoverOffsetX);
				GUI.DrawTexture(centerHoverRect, centerHoverTexture, (ScaleMode)hoverScaleMode);
			}

			//right
			if (rightHoverTexture) {
				rightHoverRect.x = centerHoverRect.x + centerHoverRect.width;
				GUI.DrawTexture(rightHoverRect, rightHoverTexture);
			}
		}

		float newGUIColor = 1;
		// Restores full alpha after a Leap-faded hover.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, newGUIColor);
	}

	public override bool IsSelected()
	{
		if (!visible) return false;
		if (Platform.computer)
		{
			// On the Leap path, dwelling longer than timeToSelect selects the option and restarts
			// the timer. Otherwise a pending tap gesture is consumed (cleared even when the button
			// is not focused) and counts only if focused.
			if (leapFocusedInLastFrame)
			{
				float time = Time.realtimeSinceStartup;
				if (IsFocused() && (time - LeapMouse.leapFocusStartTime > LeapMouse.timeToSelect))
				{
					leapFocusedInLastFrame = false;
					LeapMouse.leapFocusStartTime = Time.realtimeSinceStartup;
					LeapMouse.instance.spinAlpha = 0;
					return true;
				}
				bool tap = LeapMouse.tapGesture;
				LeapMouse.tapGesture = false;
				return (tap && IsFocused());
			}
			// Focus comes from this frame's DrawHover, so that must run first. A mouse release
			// counts only inside buttonRect.
			return (IsFocused() && Mouse.ButtonJustReleased() && buttonRect.Contains(Mouse.currentPosition));
		}
		// On touch devices, lifting a finger inside the button selects it.
		return (selectable && VDisplay.FingerJustUp() && buttonRect.Contains(VDisplay.currentPosition));
	}

	public override void DrawText() {
		if (!visible) return;
		GUI.Label(textRect, thisText, style);
	}

	public override void DrawIcon() {
		if (!visible) return;
		// The icon is drawn only if Awake found at least one icon.
		if (thisIcons != null && iconsCount > 0) {
			iconRect.x = GetX() + iconOffsetX;
			Texture icon = GetCurrentIcon();
			GUI.DrawTexture(iconRect, icon);
		}
	}

	/// <summary>
	/// SetY is the layout entry point. It needs the textures assigned, and it measures the label
	/// from Init's text, so Init must come first.
	/// </summary>
	public override void SetY(float y) {
		SetupTextures();
		base.SetY(y);
		int ppu = VDisplay.ppu;
		// The option size is in points; multiplying by ppu gives pixels.
		float thisWidth = GetWidth() * ppu, thisHeight = GetHeight() * ppu;
		iconOffsetX = 23 * ppu;
		iconOffsetY = 15 * ppu;
		iconWidth = 64 * ppu;
		hgap = 60 * ppu;
		sw = VDisplay.width;

		//left
		leftRect = new Rect(0, y, leftTexture.width, leftTexture.height);

		//right
		int rw = !rightTexture ? 0 : rightTexture.width,
			rh = !rightTexture ? 0 : rightTexture.height;
		// The center fills what the caps leave, floored at 0; for example, 650 wide with 40-pixel
		// caps at ppu 1 gives 570.
		float cw = thisWidth - leftTexture.width - rw;
		cw = cw <= 0 ? 0 : cw;

		//center
		int ch = !centerTexture ? 0 : centerTexture.height;
		centerRect = new Rect(0, y, cw, ch);
		rightRect = new Rect(0, y, rw, rh);

		glowOffsetX = 56 * ppu;
		glowOffsetY = 56 * ppu;

		//left
		leftGlowRect = new Rect(0, y - glowOffsetY, leftGlowTexture.width, leftGlowTexture.height);

		//right
		int rgw = !rightGlowTexture ? 0 : rightGlowTexture.width,
			rgh = !rightGlowTexture ? 0 : rightGlowTexture.height;
		// Worked example at ppu 1: width 650 with 100-pixel left and right glow pieces gives 650 -
		// 100 - 10 + 102 = 642.
		float cgw = thisWidth - leftGlowTexture.width - (rgw - 90 * ppu) + 102 * ppu;
		cgw = cgw <= 0 ? 0 : cgw;

		//center
		int cgh = !centerGlowTexture ? 0 : centerGlowTexture.height;
		centerGlowRect = new Rect(0, y - glowOffsetY, cgw, cgh);
		rightGlowRect = new Rect(0, y - glowOffsetY, rgw, rgh);

		int rhw = !rightHoverTexture ? 0 : rightHoverTexture.width, 
			rhh = !rightHoverTexture ? 0 : rightHoverTexture.height;
		int chh = !centerHoverTexture ? 0 : centerHoverTexture.height;
		float chw;

		if (oddOption) {
			// Example with sw 1024, width 650, ppu 1 and hgap 60: the origin is 2108 (off the
			// right edge) and the end is 161.
			SetOriginX((sw + hgap / 2f) * 2);
			SetEndX(sw / 2f - thisWidth / 2f - hgap / 2f + 4 * ppu);
			leftHoverOffsetX = -109 * ppu;
			leftHoverRect = new Rect(0, y, leftHoverTexture.width, leftHoverTexture.height);
			chw = thisWidth - (leftHoverTexture.width + leftHoverOffsetX) - rhw;
			centerHoverRect = new Rect(0, y, chw, chh);
			rightHoverRect = new Rect(0, y, rhw, rhh);
			lineOffset = thisWidth + 1 * ppu;
		} else {
			// With the same numbers, the origin is -1360 (off the left edge) and the end is 212.
			SetOriginX(-(thisWidth + hgap / 2f) * 2);
			SetEndX(VDisplay.width / 2f - thisWidth / 2f + hgap / 2f - 5  * ppu);
			leftHoverOffsetX = 0;
			leftHoverRect = new Rect(0, y, leftHoverTexture.width, leftHoverTexture.height);
			chw = thisWidth - leftHoverTexture.width - (rhw - 109 * ppu);
			centerHoverRect = new Rect(0, y, chw, chh);
			rightHoverRect = new Rect(0, y, rhw, rhh);
			// A negative offset puts the line to the left of the button; for odd options it sits
			// just past the right edge.
			lineOffset = -(sw / 2f - thisWidth / 2f) - hgap - 1 * ppu;
			// set icon offset right edge of button aligned to right edge of content
			SetIconOffsetX(thisWidth - 86 * ppu);
		}

		//scale mode
		int cgw2 = !centerGlowTexture ? 0 : centerGlowTexture.width;
		// A center narrower than its texture is cropped, and otherwise it is stretched to fill.
		glowScaleMode = (centerGlowRect.width < cgw2) ? (int)ScaleMode.ScaleAndCrop : (int)ScaleMode.StretchToFill;

		int cw2 = !centerTexture ? 0 : centerTexture.width;
		baseScaleMode = (centerRect.width < cw2) ? (int)ScaleMode.ScaleAndCrop : (int)ScaleMode.StretchToFill;

		int chw2 = !centerHoverTexture ? 0 : centerHoverTexture.width;
		hoverScaleMode = (centerHoverRect.width < chw2) ? (int)ScaleMode.ScaleAndCrop : (int)ScaleMode.StretchToFill;

		//button
		buttonRect = new Rect(0, y, thisWidth, thisHeight); // button rect x = 0 to center correctly
		buttonRect.x = GetEndX();

		// The line is centered vertically on the button and spans from it toward the screen edge.
		lineRect = new Rect(0, y + thisHeight / 2f - lineTexture.height / 2f, sw / 2f - thisWidth / 2f + hgap, lineTexture.height);

		//text
		textRect = RectForButtonText(thisText, buttonRect);

		//icon
		iconRect = new Rect(0, y + iconOffsetY, iconWidth, iconWidth);
	}

	Rect RectForButtonText(string text, Rect buttonRect) {
		// The font size is chosen by the retina setting at first creation and then shared by all
		// instances.
		if (optionStyle == null) {
			optionStyle = new GUIStyle();
			optionStyle.font = Resources.Load("Fonts/SpaceAge" + (!VDisplay.retina ? "42" : "84")) as Font;
			optionStyle.normal.textColor = Color.white;
		}
		style = optionStyle;
		Vector2 size = style.CalcSize(new GUIContent(thisText));
		// The label is centered on the screen (sw/2) and vertically within buttonRect, not on the
		// button's x.
		return new Rect(sw / 2 - size.x / 2, buttonRect.y + buttonRect.height / 2 - size.y / 2, size.x, size.y);
	}

	/// <summary>
	/// These setters replace rects computed by SetY and recompute the matching scale mode with the
	/// same narrower-than-texture rule. A later SetY overwrites them.
	/// </summary>
	public virtual void SetBaseRects(Rect leftRect, Rect centerRect, Rect rightRect) {
		this.leftRect = leftRect;
		this.centerRect = centerRect;
		this.rightRect = rightRect;
		int w = !centerTexture ? 0 : centerTexture.width;
		baseScaleMode = (centerRect.width < w) ? (int)ScaleMode.ScaleAndCrop : (int)ScaleMode.StretchToFill;
	}

	public virtual void SetHoverRects(Rect leftHoverRect, Rect centerHoverRect, Rect rightHoverRect) {
		this.leftHoverRect = leftHoverRect;
		this.centerHoverRect = centerHoverRect;
		this.rightHoverRect = rightHoverRect;
		int w = !centerHoverTexture ? 0 : centerHoverTexture.width;
		hoverScaleMode = (centerHoverRect.width < w) ? (int)ScaleMode.ScaleAndCrop : (int)ScaleMode.StretchToFill;
	}

	public virtual void SetGlowRects(Rect leftGlowRect, Rect centerGlowRect, Rect rightGlowRect) {
		this.leftGlowRect = leftGlowRect;
		this.centerGlowRect = centerGlowRect;
		this.rightGlowRect = rightGlowRect;
		int w = !centerGlowTexture ? 0 : centerGlowTexture.width;
		glowScaleMode = (centerGlowRect.width < w) ? (int)ScaleMode.ScaleAndCrop : (int)ScaleMode.StretchToFill;
	}
	public virtual void SetButtonRect(Rect buttonRect) {
		this.buttonRect = buttonRect;
	}

	public virtual void SetLineOffset(float lineOffset) {
		this.lineOffset = lineOffset;
	}

	/// <summary>
	/// Only the width changes; the line's position still comes from SetY and lineOffset.
	/// </summary>
	public virtual void SetLineWidth(float lineWidth) {
		lineRect.width = lineWidth;
	}

	public virtual Rect GetIconRect() {
		return iconRect;
	}

	public virtual float GetIconOffsetX() {
		return iconOffsetX;
	}

	public virtual float GetIconOffsetY() {
		return iconOffsetY;
	}

	/// <summary>
	/// SetY calls this for non-odd options, replacing its default of 23*ppu.
	/// </summary>
	public virtual void SetIconOffsetX(float iconOffsetX) {
		this.iconOffsetX = iconOffsetX;
	}

	public virtual void SetLeftHoverOffsetX(float leftHoverOffsetX) {
		this.leftHoverOffsetX = leftHoverOffsetX;
	}

	public virtual bool IsOddOption() {
		return oddOption;
	}
}
