// Stand-in for the Unity engine's Input: keys, mouse and touches that the host and the tests set; a key press lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static readonly List<Touch> s_touches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount => s_touches.Count;
		public static Touch[] touches => s_touches.ToArray();
		public static Touch GetTouch(int index) => s_touches[index];
		public static bool anyKeyDown => s_down.Count > 0;

		public static bool GetKey(KeyCode key) => s_held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
		public static bool GetMouseButton(int button) => s_held.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => s_down.Contains(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => s_up.Contains(KeyCode.Mouse0 + button);
		/// <summary>
		/// Always 0 in this stub, whatever the name; Unity reads the axes set up in its input
		/// settings and throws for an unknown one.
		/// </summary>
		public static float GetAxis(string axis) => 0f;

		/// <summary>Presses a key (or mouse button) for the frames to come, until Release.</summary>
		public static void Press(KeyCode key) { if (s_held.Add(key)) s_down.Add(key); }

		/// <summary>Releases a held key.</summary>
		public static void Release(KeyCode key) { if (s_held.Remove(key)) s_up.Add(key); }

		/// <summary>A tap: down in the next frame, up in the frame after.</summary>
		public static void Tap(KeyCode key) { Press(key); s_releaseNext.Add(key); }

		static readonly HashSet<KeyCode> s_releaseNext = new HashSet<KeyCode>();

		public static void SetTouches(params Touch[] touches) { s_touches.Clear(); s_touches.AddRange(touches); }

		internal static void EndFrame()
		{
			s_down.Clear(); s_up.Clear();
			foreach (KeyCode k in s_releaseNext) Release(k);
			s_releaseNext.Clear();
		}

		internal static void Reset()
		{
			s_held.Clear(); s_down.Clear(); s_up.Clear(); s_touches.Clear(); s_releaseNext.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
