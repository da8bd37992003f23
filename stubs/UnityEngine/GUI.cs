// Stand-in for the Unity engine: immediate-mode GUI; nothing is drawn and no button is ever pressed.
using System;

namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle() { }
		/// <summary>
		/// Only alignment is copied here; Unity copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other) { if (other != null) alignment = other.alignment; }
		public TextAnchor alignment { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle window { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin { get; set; } = new GUISkin();
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static bool Button(Rect position, string text) { return false; }
		/// <summary>
		/// func is never invoked here; Unity calls it to draw the window's contents.
		/// </summary>
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}
}
