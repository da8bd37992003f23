// Stand-in for the Unity engine: Input fed by the host (keys, mouse, touches); what was pressed or released lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static Vector3 mouse, lastMouse;

		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// "Mouse X"/"Mouse Y" follow the mouse movement of the frame; other axes have no device.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X") return (mouse.x - lastMouse.x) * 0.1f;
			if (axisName == "Mouse Y") return (mouse.y - lastMouse.y) * 0.1f;
			return 0f;
		}

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && held.Add(key)) pressed.Add(key);
			if (!down && held.Remove(key)) released.Add(key);
		}

		internal static void SetMouse(Vector3 position, bool button0Down)
		{
			mouse = position;
			SetKey(KeyCode.Mouse0, button0Down);
		}

		internal static void AddTouch(Touch touch) { touchList.Add(touch); }

		internal static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
			touchList.Clear();
			lastMouse = mouse;
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			mouse = lastMouse = Vector3.zero;
		}
	}
}
