// Stand-in for the Unity engine (not Unity's code): GUI as a plain renderer that records what
// OnGUI draws and answers the touches the host feeds; GUIText/GUITexture and textures.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// one drawn thing: kind is "button", "label", "texture" or "field"; rect in screen pixels, origin top left
		public class Item
		{
			public string Kind;
			public string Name;
			public Rect Rect;
		}

		internal static List<Item> sItems = new List<Item>();
		internal static List<Item> sLastItems = new List<Item>();
		static List<Vector2> sGroups = new List<Vector2>();
		static Rect? sFocus;
		static string sTyped;

		/// <summary>
		/// This stub only stores depth; Unity uses it to order the drawing and input of OnGUI
		/// scripts.
		/// </summary>
		public static int depth { get; set; }

		public static List<Item> LastDrawn { get { return sLastItems; } }

		// the host types into the text field last touched
		public static void Type(string text) { sTyped = text; }

		internal static void BeginFrame()
		{
			sItems = new List<Item>();
			sGroups.Clear();
		}

		internal static void EndFrame()
		{
			sLastItems = sItems;
		}

		static Rect Absolute(Rect r)
		{
			foreach (Vector2 g in sGroups) { r.x += g.x; r.y += g.y; }
			return r;
		}

		static Item Record(string kind, string name, Rect position)
		{
			Item item = new Item { Kind = kind, Name = name, Rect = Absolute(position) };
			sItems.Add(item);
			return item;
		}

		static bool Touched(Rect r)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Ended && r.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) return true;
			}
			return false;
		}

		static string StyleName(string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text)) return text;
			Texture2D bg = style == null ? null : style.normal.background;
			return bg == null ? "" : bg.name;
		}

		public static void BeginGroup(Rect position)
		{
			sGroups.Add(new Vector2(position.x, position.y));
		}

		public static void EndGroup()
		{
			if (sGroups.Count > 0) sGroups.RemoveAt(sGroups.Count - 1);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null) Record("texture", image.name, position);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("label", text, position);
		}

		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Touched(Record("button", StyleName(text, style), position).Rect);
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			if (texts == null || texts.Length == 0) return selected;
			int columns = Mathf.Max(xCount, 1);
			int rows = (texts.Length + columns - 1) / columns;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(position.x + position.width / columns * (i % columns), position.y + position.height / rows * (i / columns), position.width / columns, position.height / rows);
				if (Touched(Record("button", (i == selected ? "*" : "") + texts[i], cell).Rect)) selected = i;
			}
			return selected;
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			Rect r = Absolute(position);
			if (Touched(r)) sFocus = r;
			if (sFocus.HasValue && sFocus.Value.Equals(r) && sTyped != null)
			{
				text = sTyped;
				sTyped = null;
			}
			Record("field", text, position);
			return text;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public TextAnchor alignment;
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
	}

	public class Material : Object
	{
		public Color color = Color.white;
		/// <summary>
		/// Only color is copied here, while Unity's CopyPropertiesFromMaterial copies every
		/// property of the material.
		/// </summary>
		public void CopyPropertiesFromMaterial(Material mat) { color = mat.color; }
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// ReadPixels and Apply do nothing in this stub, so the texture holds no pixels; in Unity,
		/// ReadPixels copies from the active render target and Apply uploads the changes.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply(bool updateMipmaps) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		/// <summary>
		/// The depth argument is ignored here; Unity uses it as the depth buffer's bit count.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class GUIElement : Behaviour
	{
		// the element's rect on the screen, origin bottom left as touches have it
		public virtual Rect GetScreenRect() { return new Rect(); }

		public bool HitTest(Vector3 screenPosition)
		{
			return enabled && gameObject.active && GetScreenRect().Contains(screenPosition);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w * 0.5f + pixelInset.x, p.y * Screen.height - h * 0.5f + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		[System.NonSerialized] Material mMaterial;
		public Material material { get { if (mMaterial == null) mMaterial = new Material(); return mMaterial; } set { mMaterial = value; } }
	}
}
