// Plain stand-in for the Unity engine: input, time, screen, debug log and the GUI and GL drawing
// calls, which draw nothing and record what they were asked to draw for the start to show.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {Tab, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, F1, F2, F3, Mouse0, Mouse1, Mouse2};
	public enum FontStyle {Normal, Bold};
	/// <summary>
	/// Reads a state that the start sets each frame: axis values, and the keys and mouse buttons
	/// held this frame and the frame before.
	/// </summary>
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static float GetAxis(string axisName) {
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}
		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}
		public static bool GetKeyDown(KeyCode key) {
			return keys.Contains(key) && !lastKeys.Contains(key);
		}
		public static bool GetMouseButton(int button) {
			return GetKey(KeyCode.Mouse0 + button);
		}
		public static bool GetMouseButtonDown(int button) {
			return GetKeyDown(KeyCode.Mouse0 + button);
		}
		public static bool GetMouseButtonUp(int button) {
			return lastKeys.Contains(KeyCode.Mouse0 + button) && !keys.Contains(KeyCode.Mouse0 + button);
		}
	}
	public static class Time {
		public static float time;
		public static float deltaTime;
	}
	public static class Screen {
		public static int width = 800;
		public static int height = 600;
		public static bool lockCursor;
	}
	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}
	public class GUIStyleState {
		public Color textColor;
	}
	public class GUIStyle {
		public FontStyle fontStyle;
		public GUIStyleState normal = new GUIStyleState();
	}
	public static class GUI {
		public static List<string> drawn = new List<string>();
		public static void Box(Rect position, string text) {
			drawn.Add("box \"" + text + "\"");
		}
		public static void Label(Rect position, string text, GUIStyle style) {
			drawn.Add("label \"" + text + "\" " + style.normal.textColor);
		}
	}
	public static class GL {
		public const int LINES = 1;
		public const int TRIANGLES = 4;
		public static List<string> drawn = new List<string>();
		private static int mode;
		private static Color color;
		private static List<Vector3> vertices = new List<Vector3>();
		public static void Begin(int mode) {
			GL.mode = mode;
			vertices.Clear();
		}
		public static void Color(Color color) {
			GL.color = color;
		}
		public static void Vertex(Vector3 vertex) {
			vertices.Add(vertex);
		}
		/// <summary>
		/// Records the batch: mode, colour, vertex count, and the vertices when there are at most 12.
		/// </summary>
		public static void End() {
			drawn.Add((mode == LINES ? "lines " : "triangles ") + color + " x" + vertices.Count + (vertices.Count <= 12 ? ": " + string.Join(" ", vertices) : string.Empty));
		}
	}
}
