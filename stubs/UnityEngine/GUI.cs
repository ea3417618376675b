// Stand-in for the game engine (UnityEngine): the immediate-mode GUI and its events. Nothing is
// drawn; what each call would draw is counted in GUI.drawn, a button answers a click in its rect,
// and text is measured with a fixed plain metric.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public class Event
	{
		public static Event current;
		public EventType type;
		public KeyCode keyCode;
		public char character;
		public bool control;
		public Vector2 mousePosition;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp; } }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState { public Color textColor = new Color(0, 0, 0); }

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		/// <summary>Plain metric: 10 units a character and 20 a line, doubled on a retina-size screen.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			float scale = Screen.width > 2048 ? 2 : 1;
			return new Vector2((content.text ?? "").Length * 10 * scale, 20 * scale);
		}
	}

	public class GUISettings { public float cursorFlashSpeed; }
	public class GUISkin { public Font font; public GUISettings settings = new GUISettings(); }

	public class TextEditor
	{
		public int cursorIndex;
		public void MoveCursorToPosition(Vector2 position) { cursorIndex = int.MaxValue; }
	}

	public static class GUIUtility
	{
		public static int keyboardControl;
		static readonly Dictionary<(Type, int), object> states = new Dictionary<(Type, int), object>();
		public static object GetStateObject(Type type, int controlID)
		{
			if (!states.TryGetValue((type, controlID), out var o)) states[(type, controlID)] = o = Activator.CreateInstance(type);
			return o;
		}
		public static void RotateAroundPivot(float angle, Vector2 pivot) {}
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white, contentColor = Color.white;
		public static GUISkin skin = new GUISkin();
		static string nextName, focused;

		/// <summary>Host side: what was drawn (label texts, textures by name and rect) since the last Clear.</summary>
		public static readonly List<string> drawn = new List<string>();

		public static void Label(Rect position, string text) { Label(position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { if (Repaint()) drawn.Add(text); }
		public static void Box(Rect position, string text) {}
		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode mode) { if (Repaint() && image) drawn.Add("[" + image.name + "] " + position); }

		/// <summary>True for a click (mouse button released) inside the rect.</summary>
		public static bool Button(Rect position, string text)
		{
			var e = Event.current;
			return e != null && e.type == EventType.MouseUp && position.Contains(e.mousePosition);
		}

		/// <summary>The focused text area takes typed characters; backspace removes the last one.</summary>
		public static string TextArea(Rect position, string text, int maxLength)
		{
			var e = Event.current;
			bool mine = nextName == null || nextName == focused;
			nextName = null;
			if (!mine || e == null || e.type != EventType.KeyDown || e.control) return text;
			if (e.keyCode == KeyCode.Backspace) return text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			if (e.character != '\0' && text.Length < maxLength) return text + e.character;
			return text;
		}

		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focused = name; }
		public static void BeginGroup(Rect position) {}
		public static void EndGroup() {}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() {}

		static bool Repaint() { return Event.current != null && Event.current.type == EventType.Repaint; }
	}
}
