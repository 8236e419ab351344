// Stand-in for Unity's immediate-mode GUI and GUIText, standing in for the renderer: each OnGUI pass
// records what it draws as lines the host can print. Fonts and textures are named blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }

	public class Texture : Object
	{
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(string name) : base(name) { }
	}
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	[Serializable]
	public class Material
	{
		public Color color = Color.white;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public Vector2 contentOffset;
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		public static implicit operator GUIStyle(string name) => new GUIStyle(name);
	}

	public class GUISkin : Object { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Font font;
		public Vector2 pixelOffset;
		public TextAlignment alignment;
		public Material material = new Material();
	}

	public static class GUI
	{
		static readonly List<string> drawing = new List<string>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2? click;
		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;

		// What the last frame drew, a line each; the host prints it.
		public static IReadOnlyList<string> lastFrame { get; private set; } = new List<string>();

		// The host's side: a mouse click at a GUI point, taken by the button whose rect holds it.
		public static void Click(float x, float y) => click = new Vector2(x, y);

		static Rect Place(Rect r)
		{
			Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}
		static void Record(string kind, Rect r, string what) =>
			drawing.Add(kind + " " + Place(r) + " " + what.Replace("\n", "\\n") + (color.a < 1 ? " alpha " + color.a.ToString("0.##") : "")
				+ (Mathf.Abs(turn) > 0.01f ? " turned " + turn.ToString("0.#") + " about " + pivot : ""));
		internal static float turn;
		internal static Vector2 pivot;
		static string Name(Texture t) => t ? "[" + t.name + "]" : "[none]";

		public static void Label(Rect r, string text) => Record("label", r, text);
		public static void Label(Rect r, string text, GUIStyle style) => Record("label", r, text);
		public static void Label(Rect r, Texture image) => Record("label", r, Name(image));
		public static void DrawTexture(Rect r, Texture image) => Record("texture", r, Name(image));
		public static bool Button(Rect r, string text) => Button(r, text, (GUIStyle)null);
		public static bool Button(Rect r, Texture image) => Button(r, Name(image), (GUIStyle)null);
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Record("button", r, text);
			if (click == null || !Place(r).Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static void BeginGroup(Rect r)
		{
			Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			groups.Push(new Vector2(o.x + r.x, o.y + r.y));
		}
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

		internal static void BeginFrame() { drawing.Clear(); groups.Clear(); color = Color.white; turn = 0; }
		internal static void EndFrame()
		{
			foreach (var t in Engine.InScene<GUIText>().Where(t => t.enabled && t.text.Length > 0))
				drawing.Add("guitext " + t.name + " \"" + t.text.Replace("\n", "\\n").Replace("\t", "\\t") + "\" " + t.material.color);
			lastFrame = drawing.ToList();
			click = null;
		}
		internal static void Reset() { drawing.Clear(); groups.Clear(); click = null; color = Color.white; lastFrame = new List<string>(); }
	}

	public static class GUIUtility
	{
		// Turns what is drawn after it by angle degrees about the pivot point.
		public static void RotateAroundPivot(float angle, Vector2 pivot) { GUI.turn += angle; GUI.pivot = pivot; }
	}

	public class GUILayoutOption { }

	public static class GUILayout
	{
		// Placed at its style's content offset, as the scripts use it.
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Vector2 o = style != null ? style.contentOffset : Vector2.zero;
			GUI.Label(new Rect(o.x, o.y, 0, 0), text);
		}
	}
}
