/*
 * Holds the state of one menu entry: an id whose display text is looked up in Init, an ordered
 * list of icon textures gathered from child objects in Awake, and a horizontal slide between an
 * origin x and an end x. Enter slides from origin to end and Exit slides back, each over its own
 * duration. UpdateX must be called every frame to advance x, and Done reports when a slide has
 * finished. The drawing and texture hooks are empty here and are filled in by subclasses.
 */
using System.Linq;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MenuOption : MonoBehaviour {
	public int index;
	public string id = string.Empty;
	public float enterDuration = 1;
	public float exitDuration = 0.5f;
	public float width = 650;
	public float height = 93;
	public float vSpace = 99;
	public bool sticky;

	string text;

	//icons
	UnityScript.Lang.Array iconTextures;
	int currentIconIndex = 0;

	// state
	int state = 0;
	//vertical position
	float ox, ex;
	//mouse interaction
	bool focused = false;
	bool selected = false;

	//animation
	float x, y, vgap, dx, sx;
	float dt;
	float startTime;

	/// <summary>
	/// Orders icons by ascending index; Awake uses it as the sort comparer.
	/// </summary>
	public virtual int CompareIcons(MenuOptionIcon a, MenuOptionIcon b) {
		return a.index.CompareTo(b.index);
	}

	public virtual void Awake() {
		UnityScript.Lang.Array iconsArray = new UnityScript.Lang.Array();
		// Enumerating a Transform yields its direct children, and only those active in the
		// hierarchy contribute icons.
		var iconsQuery = from Transform icon in transform
				 where icon.gameObject.activeInHierarchy
				 select icon.GetComponent<MenuOptionIcon>();
		foreach (var icon in iconsQuery)
			iconsArray.push(icon);

		iconsArray.Sort(delegate(object a, object b) {
			return this.CompareIcons((MenuOptionIcon) a, (MenuOptionIcon) b);
		});
		
		// instantiate texture array
		iconTextures = new UnityScript.Lang.Array();
		// Textures are copied out in sorted order, and then only the icon component is destroyed,
		// not its GameObject.
		foreach (MenuOptionIcon icon in iconsArray) {
			iconTextures.push(icon.texture);
			Destroy(icon);
		}
	}

	public virtual void Init() {
		// Resetting state to 0 makes Done false until the next Enter or Exit runs to completion.
		text = Strings.instance.Get(id);
		state = 0;
	}

	public virtual void Start() {
	}

	public virtual void UpdateX() {
		// The state values are 0 (no slide yet), 1 (entering), 2 (exiting) and 3 (slide finished).
		switch( state ) {
			case 0: break;
			case 1: case 2: {
				// realtimeSinceStartup ignores Time.timeScale, so the slide still plays while the
				// game is paused.
				float time = Time.realtimeSinceStartup - startTime;
				// Elapsed time is clamped to dt, so the ease is never evaluated past its duration.
				// For example, with dt 1 and 1.2 s elapsed it uses 1 and moves to state 3.
				x = Utilities.EaseOutQuad(sx, dx, (time <= dt) ? time : dt, dt);
				if (time >= dt)
					state = 3;
				break;
			}
			case 3: break;
			default: break;
		}
	}

	public virtual void Enter() {
		dt = enterDuration;
		sx = ox;
		// dx is a change, not a target. With ox -1360 and ex 212, dx is 1572.
		dx = ex - ox;
		startTime = Time.realtimeSinceStartup;
		state = 1;
	}

	public virtual void SetEnterDuration(float enterDuration) {
		this.enterDuration = enterDuration;
	}

	public virtual void Exit() {
		dt = exitDuration;
		sx = ex;
		// Exit mirrors Enter: it starts at ex and changes by ox - ex, so it ends back at the
		// origin.
		dx = ox - ex;
		startTime = Time.realtimeSinceStartup;
		state = 2;
	}

	public virtual void SetExitDuration(float exitDuration) {
		this.exitDuration = exitDuration;
	}

	public virtual bool Done() {
		return state == 3;
	}

	public virtual void DrawGlow() {}
	public virtual void DrawBase() {}
	public virtual void DrawHover() {}
	public virtual void DrawText() {}
	public virtual void DrawIcon() {}

	public virtual void SetupTextures() {}
	public virtual void UpdateText() {}
	public virtual void UpdateText2() {}

	public virtual string GetId() {
		return id;
	}

	public virtual string GetText() {
		return text;
	}

	public virtual void SetText(string text) {
		this.text = text;
	}

	public virtual void SetFocused(bool focused) {
		this.focused = focused;
	}

	public virtual bool IsFocused() {
		return focused;
	}

	public virtual void SetSelected(bool selected) {
		this.selected = selected;
	}

	public virtual bool IsSelected() {
		return selected;
	}

	public virtual int GetIndex() {
		return index;
	}

	public virtual void SetIndex(int index) {
		this.index = index;
	}

	public virtual float GetX() {
		return x;
	}

	public virtual void SetX(float x) {
		this.x = x;
	}

	public virtual float GetY() {
		return y;
	}

	public virtual void SetY(float y) {
		this.y = y;
	}
	
	public virtual void SetSize(float width, float height) {
		this.width = width;
		this.height = height;
	}

	public virtual float GetHeight() {
		return height;
	}

	public virtual float GetWidth() {
		return width;
	}

	public virtual UnityScript.Lang.Array GetIcons() {
		return iconTextures;
	}

	public virtual Texture GetCurrentIcon() {
		// Reads from the texture order built in Awake; SetCurrentIconIndex and NextIcon move the
		// position.
		return iconTextures[currentIconIndex] as Texture;
	}

	public virtual int GetCurrentIconIndex() {
		return currentIconIndex;
	}

	public virtual void SetCurrentIconIndex(int index) {
		currentIconIndex = index;
	}

	public virtual void NextIcon() {
		// Wraps around: with 3 icons, index 2 goes back to 0.
		currentIconIndex = (currentIconIndex >= iconTextures.length - 1) ? 0 : (currentIconIndex + 1);
	}

	public virtual float GetOriginX() {
		return ox;
	}

	public virtual void SetOriginX(float ox) {
		// Setting the origin also moves x there, so the option sits at its start position until
		// Enter is called.
		this.ox = ox;
		x = ox;
	}

	public virtual float GetEndX() {
		return ex;
	}

	public virtual void SetEndX(float ex) {
		this.ex = ex;
	}

	public virtual void Main() {}
}
