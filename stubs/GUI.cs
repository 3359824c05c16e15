// Stand-in for the UnityEngine engine's immediate-mode GUI (not the engine itself): headless. Nothing
// is drawn; each control drawn in a frame is recorded so the host can print what the panels show,
// and the host presses a button by its content.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GUIStyle {
		public string name;
		public GUIStyle (string name) { this.name = name; }
		public static implicit operator GUIStyle (string styleName) { return new GUIStyle(styleName); }
	}

	public class GUISkin : Object {
		public GUIStyle GetStyle (string styleName) { return new GUIStyle(styleName); }
	}

	public class GUIContent {
		public string text, tooltip;
		public Texture image;
		public GUIContent (Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		internal GUIContent (string text) { this.text = text; }
	}

	public sealed class GUILayoutOption { }

	/// <summary>
	/// A control drawn in the last frame: its kind, its content (text, or its texture's name), the
	/// title of the group it is in, its rect where it has one and the rotation GUI.matrix gives it.
	/// </summary>
	public sealed class GUIControl {
		public string kind, content, group;
		public Rect? rect;
		public float rotation;
	}

	public static class GUI {
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin;
		static readonly Stack<string> groups = new Stack<string>();
		internal static string held;
		static bool pressedThisFrame;

		/// <summary>The controls drawn in the last frame, in order.</summary>
		public static readonly List<GUIControl> drawn = new List<GUIControl>();

		public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>The host holds down the button with this content until Release.</summary>
		public static void Hold (string content) { held = content; pressedThisFrame = true; }
		public static void Release () { held = null; }

		internal static void BeginFrame () { drawn.Clear(); groups.Clear(); }
		internal static void EndFrame () { pressedThisFrame = false; }

		/// <summary>Records the control and tells whether the host holds it.</summary>
		internal static bool Draw (string kind, GUIContent content, Rect? rect) {
			string text = content.text ?? (content.image ? content.image.name : "");
			drawn.Add(new GUIControl {
				kind = kind, content = text, group = groups.Count > 0 ? groups.Peek() : null, rect = rect,
				rotation = MathF.Atan2(matrix.m10, matrix.m00) * Mathf.Rad2Deg
			});
			return held != null && held == text;
		}

		public static void BeginGroup (Rect position, string text, GUIStyle style) { groups.Push(text); }
		public static void EndGroup () { groups.Pop(); }

		/// <summary>A button: true in the frame the host presses it.</summary>
		internal static bool Pressed (GUIContent content, Rect? rect) { return Draw("Button", content, rect) && pressedThisFrame; }

		public static bool Button (Rect position, string text) { return Pressed(new GUIContent(text), position); }
		public static bool Button (Rect position, Texture image) { return Pressed(new GUIContent(image, null), position); }
	}

	public static class GUIUtility {
		/// <summary>Non-zero while the host holds a control.</summary>
		public static int hotControl { get { return GUI.held != null ? 1 : 0; } }

		public static void RotateAroundPivot (float angle, Vector2 pivot) {
			float c = MathF.Cos(angle * Mathf.Deg2Rad), s = MathF.Sin(angle * Mathf.Deg2Rad);
			Matrix4x4 m = Matrix4x4.identity;
			m.m00 = c; m.m01 = -s; m.m03 = pivot.x - c * pivot.x + s * pivot.y;
			m.m10 = s; m.m11 = c; m.m13 = pivot.y - s * pivot.x - c * pivot.y;
			GUI.matrix = m * GUI.matrix;
		}
	}

	public static class GUILayout {
		public static void BeginArea (Rect screenRect) { }
		public static void EndArea () { }
		public static void BeginVertical (params GUILayoutOption[] options) { }
		public static void EndVertical () { }
		public static void BeginHorizontal (params GUILayoutOption[] options) { }
		public static void EndHorizontal () { }
		public static void FlexibleSpace () { }
		public static GUILayoutOption Width (float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height (float height) { return new GUILayoutOption(); }

		public static void Label (string text, params GUILayoutOption[] options) { GUI.Draw("Label", new GUIContent(text), null); }
		public static void Label (string text, GUIStyle style, params GUILayoutOption[] options) { Label(text); }

		public static bool Button (string text, params GUILayoutOption[] options) { return GUI.Pressed(new GUIContent(text), null); }

		/// <summary>True in every frame the host holds it.</summary>
		public static bool RepeatButton (Texture image, params GUILayoutOption[] options) { return GUI.Draw("RepeatButton", new GUIContent(image, null), null); }
		public static bool RepeatButton (GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Draw("RepeatButton", content, null); }
	}
}
