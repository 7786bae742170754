// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI and the input that the scripts
// use. Nothing is rasterised: each OnGUI pass records what it drew, one entry a call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(),
            active = new GUIStyleState(), focused = new GUIStyleState();
        public RectOffset padding = new RectOffset(), margin = new RectOffset(), overflow = new RectOffset();
        public Vector2 contentOffset;
        public TextClipping clipping;
        public TextAnchor alignment;
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;

        public GUIStyle() { }

        /// <summary>A deep copy: the states and offsets are new objects.</summary>
        public GUIStyle(GUIStyle other)
        {
            normal = Copy(other.normal);
            hover = Copy(other.hover);
            active = Copy(other.active);
            focused = Copy(other.focused);
            padding = Copy(other.padding);
            margin = Copy(other.margin);
            overflow = Copy(other.overflow);
            contentOffset = other.contentOffset;
            clipping = other.clipping;
            alignment = other.alignment;
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
        }

        private static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }

        private static RectOffset Copy(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }
    }

    /// <summary>What one GUI call drew: kind, screen rect, text and the normal background's name.</summary>
    public class GuiEntry
    {
        public string kind, text, texture;
        public Rect rect;

        public override string ToString()
        {
            return kind + " " + rect + " \"" + text + "\"" + (texture == null ? string.Empty : " " + texture);
        }
    }

    public static class GUI
    {
        private static GUISkin _skin = new GUISkin();
        private static readonly List<Rect> groups = new List<Rect>();
        internal static List<GuiEntry> drawn = new List<GuiEntry>();
        /// <summary>The GUI point of this frame's click, until a button or toggle takes it.</summary>
        internal static Vector2? click;

        public static GUISkin skin
        {
            get { return _skin; }
            set { _skin = value ?? new GUISkin(); }
        }

        internal static void BeginPass()
        {
            groups.Clear();
            drawn = new List<GuiEntry>();
        }

        internal static Vector2 Offset()
        {
            Vector2 o = Vector2.zero;
            foreach (Rect g in groups)
            {
                o.x += g.x;
                o.y += g.y;
            }
            return o;
        }

        private static Rect Record(string kind, Rect position, string text, GUIStyle style)
        {
            Vector2 o = Offset();
            Rect screen = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
            Texture2D bg = style == null ? null : style.normal.background;
            drawn.Add(new GuiEntry { kind = kind, rect = screen, text = text, texture = bg == null ? null : bg.name });
            return screen;
        }

        private static bool Clicked(Rect screen)
        {
            if (click.HasValue && screen.Contains(click.Value))
            {
                click = null;
                return true;
            }
            return false;
        }

        public static void Label(Rect position, string text) { Label(position, text, skin.label); }

        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }

        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Clicked(Record("Button", position, text, style));
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return Clicked(Record("Toggle " + value, position, text, null)) ? !value : value;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("Texture", position, image == null ? null : image.name, null);
        }

        public static void BeginGroup(Rect position) { groups.Add(position); }

        public static void EndGroup() { groups.RemoveAt(groups.Count - 1); }
    }

    public static class GUIUtility
    {
        /// <summary>Adds the offsets of the groups that are open.</summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
        {
            Vector2 o = GUI.Offset();
            return new Vector2(guiPoint.x + o.x, guiPoint.y + o.y);
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Pixels from the bottom left of the screen.</summary>
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKey(KeyCode key) { return down.Contains(key); }
    }
}
