// Stand-in for the hand sensor's SDK (Leap): a plain replacement of a device. The host feeds it
// through Device: whether the sensor is plugged in and the hands seen in each frame. Distances are
// in millimetres about the sensor, z toward the player.
using System;
using System.Collections.Generic;

namespace Leap
{
	/// <summary>The host's side: the sensor's connection and the frames it has seen, newest first.</summary>
	public static class Device
	{
		public static bool connected;
		static readonly List<Frame> history = new List<Frame>();
		/// <summary>The calibrated screen: a rectangle behind the sensor, facing the player.</summary>
		public static Screen screen = new Screen(new Vector(-200, 100, -150), new Vector(400, 0, 0), new Vector(0, 300, 0));

		public static void Feed(Frame frame)
		{
			history.Insert(0, frame);
			if (history.Count > 60) history.RemoveAt(60);
		}

		public static void Reset() { connected = false; history.Clear(); }

		internal static Frame At(int back) { return back < history.Count ? history[back] : new Frame(); }
	}

	public struct Vector
	{
		public float x, y, z;
		public Vector(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector operator +(Vector a, Vector b) { return new Vector(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector operator -(Vector a, Vector b) { return new Vector(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector operator *(Vector a, float d) { return new Vector(a.x * d, a.y * d, a.z * d); }
		public float Dot(Vector o) { return x * o.x + y * o.y + z * o.z; }
		public Vector Cross(Vector o) { return new Vector(y * o.z - z * o.y, z * o.x - x * o.z, x * o.y - y * o.x); }
	}

	public class Pointable
	{
		public int Id;
		public bool IsValid = true;
		public Vector StabilizedTipPosition, Direction;
		public Pointable(int id, Vector tip, Vector direction) { Id = id; StabilizedTipPosition = tip; Direction = direction; }
	}

	/// <summary>As in the SDK's lists, an index out of range gives an invalid item, not an error.</summary>
	public class PointableList : List<Pointable>
	{
		public new Pointable this[int index] { get { return index < Count ? base[index] : new Pointable(-1, new Vector(), new Vector()) { IsValid = false }; } }
	}

	public class Hand
	{
		public int Id;
		public bool IsValid = true;
		public Vector PalmPosition;
		public PointableList Pointables = new PointableList();
		public Hand(int id, Vector palm, params Pointable[] pointables) { Id = id; PalmPosition = palm; Pointables.AddRange(pointables); }

		/// <summary>How far the palm moved since the given frame (none if this hand was not in it).</summary>
		public Vector Translation(Frame since)
		{
			foreach (var h in since.Hands) if (h.Id == Id) return PalmPosition - h.PalmPosition;
			return new Vector();
		}
	}

	public class HandList : List<Hand>
	{
		public bool Empty { get { return Count == 0; } }
		public new Hand this[int index] { get { return index < Count ? base[index] : new Hand(-1, new Vector()) { IsValid = false }; } }
	}

	public class Frame
	{
		public HandList Hands = new HandList();
		public Frame(params Hand[] hands) { Hands.AddRange(hands); }
	}

	public class Screen
	{
		public Vector BottomLeftCorner, HorizontalAxis, VerticalAxis;
		public bool IsValid = true;
		public Screen(Vector corner, Vector horizontal, Vector vertical) { BottomLeftCorner = corner; HorizontalAxis = horizontal; VerticalAxis = vertical; }

		/// <summary>Where the ray from position along direction meets the screen's plane, as 0..1 across
		/// and up the screen; clamped to the screen when asked.</summary>
		public Vector Intersect(Vector position, Vector direction, bool normalize, float clampRatio)
		{
			var normal = HorizontalAxis.Cross(VerticalAxis);
			float along = direction.Dot(normal);
			if (Math.Abs(along) < 1e-6f) return new Vector(float.NaN, float.NaN, float.NaN);
			var hit = position + direction * ((BottomLeftCorner - position).Dot(normal) / along) - BottomLeftCorner;
			float u = hit.Dot(HorizontalAxis) / HorizontalAxis.Dot(HorizontalAxis), v = hit.Dot(VerticalAxis) / VerticalAxis.Dot(VerticalAxis);
			if (normalize)
			{
				u = Math.Clamp(u, 0, 1);
				v = Math.Clamp(v, 0, 1);
			}
			return new Vector(u, v, 0);
		}
	}

	public class ScreenList : List<Screen> {}

	public class Listener
	{
		public virtual void OnConnect(Controller controller) {}
		public virtual void OnDisconnect(Controller controller) {}
	}

	public class Controller : IDisposable
	{
		public bool IsConnected { get { return Device.connected; } }
		public Frame Frame() { return Frame(0); }
		public Frame Frame(int history) { return Device.At(history); }
		public ScreenList CalibratedScreens { get { return new ScreenList { Device.screen }; } }
		public void Dispose() {}
	}
}
