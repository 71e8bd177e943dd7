// Plain stand-in for Unity's immediate-mode GUI: each OnGUI pass records what it draws (kind, text,
// texture, a button's style name, and screen rect after GUI.matrix and groups); a button returns
// true in the one pass after the host clicks it. Unity does not exist on this machine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public class GUIStyle
	{
		public string name = "";
		// Plain metrics: 10 pixels a character, one line 20 pixels high.
		public Vector2 CalcSize(GUIContent c) { return new Vector2(10 * (c.text ?? "").Length, 20); }
	}

	public class GUISkin : Object { public Font font; }

	// One thing an OnGUI pass drew (host side).
	public class GUIDrawn
	{
		public string kind, text, image, style;
		public Rect rect;
		public bool enabled;
		// What names it: its text, else its picture, else (a button) its style.
		public string name { get { return text != "" ? text : image != "" ? image : style; } }
		public bool Is(string t) { return text == t || image == t || name == t; }
		public override string ToString() { return kind + " \"" + name + "\""; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static GUISkin skin = new GUISkin();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		internal static List<GUIDrawn> drawn = new List<GUIDrawn>();
		internal static Vector2? click;
		internal static string clickText;
		internal static bool clickUsed;

		internal static void BeginPass()
		{
			drawn = new List<GUIDrawn>();
			clickUsed = false;
			matrix = Matrix4x4.identity;
			enabled = true;
			groups.Clear();
			offset = Vector2.zero;
		}

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x, r.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + offset.x + r.width, r.y + offset.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		static GUIDrawn Record(string kind, Rect r, string text, Texture image, GUIStyle s = null)
		{
			GUIDrawn d = new GUIDrawn { kind = kind, rect = ToScreen(r), text = text ?? "", image = image ? image.name : "", style = s != null ? s.name : "", enabled = enabled };
			drawn.Add(d);
			return d;
		}

		public static void Label(Rect r, string text) { Record("label", r, text, null); }
		public static void Label(Rect r, string text, GUIStyle s) { Record("label", r, text, null); }
		public static void Label(Rect r, GUIContent c, GUIStyle s) { Record("label", r, c.text, c.image); }
		public static void Box(Rect r, string text) { Record("box", r, text, null); }
		public static void Box(Rect r, string text, GUIStyle s) { Record("box", r, text, null); }
		public static void DrawTexture(Rect r, Texture t) { Record("texture", r, null, t); }
		public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect uv) { Record("texture", r, null, t); }

		public static bool Button(Rect r, string text, GUIStyle s) { return Pressed(Record("button", r, text, null, s)); }
		public static bool Button(Rect r, Texture t, GUIStyle s) { return Pressed(Record("button", r, null, t, s)); }
		public static bool Button(Rect r, GUIContent c, GUIStyle s) { return Pressed(Record("button", r, c.text, c.image, s)); }

		// The first enabled button under the click point (and with the clicked name, if one was named) takes the click.
		static bool Pressed(GUIDrawn d)
		{
			if (clickUsed || click == null || !d.enabled || !d.rect.Contains(click.Value)) return false;
			if (clickText != null && !d.Is(clickText)) return false;
			clickUsed = true;
			return true;
		}

		public static void BeginGroup(Rect r) { groups.Push(offset); offset += new Vector2(r.x, r.y); }
		public static void EndGroup() { if (groups.Count > 0) offset = groups.Pop(); }

		public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle s)
		{
			Record("window", r, title, null);
			BeginGroup(r);
			func(id);
			EndGroup();
			return r;
		}
		public static void BringWindowToFront(int id) { }
	}
}
