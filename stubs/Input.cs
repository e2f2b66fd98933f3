// Stand-in for the engine's Input (acceleration, touches, keys), Touch, TouchPhase and KeyCode: the host sets the values
// between frames; the frame start advances touch phases and releases one-frame key presses.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27, Joystick1Button0 = 350 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public int tapCount { get; internal set; }
	}

	public static class Input
	{
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly HashSet<int> freshTouches = new HashSet<int>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> tapsPending = new HashSet<KeyCode>(), tapsShown = new HashSet<KeyCode>();

		// Device tilt in g; the host sets it (lying flat, screen up, by default).
		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		// Host: the key is down during the next frame only.
		public static void PressKey(KeyCode key) { held.Add(key); tapsPending.Add(key); }
		// Host: finger fingerId at a screen position (pixels from the bottom left) in a phase, seen as such by the next frame.
		// Later frames turn Began/Moved into Stationary and lift a finger after its Ended/Canceled frame.
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			var t = new Touch { fingerId = fingerId, position = position, phase = phase, tapCount = 1 };
			int i = touchList.FindIndex(x => x.fingerId == fingerId);
			if (i >= 0) touchList[i] = t; else touchList.Add(t);
			freshTouches.Add(fingerId);
		}
		// Host: forget all fingers and keys.
		public static void Clear() { touchList.Clear(); freshTouches.Clear(); held.Clear(); tapsPending.Clear(); tapsShown.Clear(); }

		internal static void BeginFrame()
		{
			foreach (var k in tapsShown) if (!tapsPending.Contains(k)) held.Remove(k);
			tapsShown = tapsPending;
			tapsPending = new HashSet<KeyCode>();
			for (int i = touchList.Count - 1; i >= 0; i--)
			{
				var t = touchList[i];
				if (freshTouches.Contains(t.fingerId)) continue;
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) touchList.RemoveAt(i);
				else { t.phase = TouchPhase.Stationary; touchList[i] = t; }
			}
			freshTouches.Clear();
		}
	}

	public static partial class Engine
	{
		static partial void FrameBegin()
		{
			GUI.Drawn.Clear();
			GUI.matrix = Matrix4x4.identity;
			Input.BeginFrame();
		}
	}
}
