// Stand-in for the Unity engine (not Unity's code): immediate-mode GUI (GUI, GUILayout, GUIStyle,
// GUISkin, GUIContent) and the on-screen keyboard; nothing is drawn, and a button reports a click
// only when the host pressed it by its text (Player.PressButton).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class GUIContent
    {
        public GUIContent() : this("", null, "") { }
        public GUIContent(string text) : this(text, null, "") { }
        public GUIContent(Texture image) : this("", image, "") { }
        public GUIContent(string text, Texture image) : this(text, image, "") { }
        public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }

        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;

        internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
    }

    public class GUIStyle
    {
        static GUIStyle noneStyle;
        public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle { name = "none" }); } }

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
            onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
            border = Copy(other.border); padding = Copy(other.padding); margin = Copy(other.margin);
            font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
        }

        static RectOffset Copy(RectOffset r) { return new RectOffset(r.left, r.right, r.top, r.bottom); }

        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }

        public override string ToString() { return "GUIStyle '" + name + "'"; }
    }

    public sealed class GUISkin : ScriptableObject, IEnumerable, ICopyable
    {
        public Font font;
        public GUIStyle box = Named("box"), label = Named("label"), textField = Named("textfield");
        public GUIStyle button = Named("button"), toggle = Named("toggle");
        public GUIStyle horizontalScrollbar = Named("horizontalscrollbar"), horizontalScrollbarThumb = Named("horizontalscrollbarthumb");
        public GUIStyle horizontalScrollbarLeftButton = Named("horizontalscrollbarleftbutton"), horizontalScrollbarRightButton = Named("horizontalscrollbarrightbutton");
        public GUIStyle verticalScrollbar = Named("verticalscrollbar"), verticalScrollbarThumb = Named("verticalscrollbarthumb");
        public GUIStyle verticalScrollbarUpButton = Named("verticalscrollbarupbutton"), verticalScrollbarDownButton = Named("verticalscrollbardownbutton");
        public GUIStyle scrollView = Named("scrollview");
        public GUIStyle[] customStyles = new GUIStyle[0];

        static GUIStyle errorStyle;

        static GUIStyle Named(string n) { return new GUIStyle { name = n }; }

        IEnumerable<GUIStyle> AllStyles()
        {
            var builtIn = new[] { box, button, toggle, label, textField, horizontalScrollbar, horizontalScrollbarThumb,
                horizontalScrollbarLeftButton, horizontalScrollbarRightButton, verticalScrollbar, verticalScrollbarThumb,
                verticalScrollbarUpButton, verticalScrollbarDownButton, scrollView };
            return builtIn.Concat(customStyles ?? new GUIStyle[0]).Where(s => s != null);
        }

        // Unity matches style names ignoring case, and answers an error style (with a warning) for an unknown one.
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = AllStyles().FirstOrDefault(x => string.Equals(x.name, styleName, StringComparison.OrdinalIgnoreCase));
            if (s != null) return s;
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return errorStyle ?? (errorStyle = new GUIStyle { name = "StyleNotFoundError" });
        }

        public IEnumerator GetEnumerator() { return AllStyles().ToList().GetEnumerator(); }

        // Instantiate copies the skin's styles, as Unity's serialization does.
        void ICopyable.AfterCopy()
        {
            foreach (var f in typeof(GUISkin).GetFields())
                if (f.FieldType == typeof(GUIStyle) && f.GetValue(this) != null) f.SetValue(this, new GUIStyle((GUIStyle)f.GetValue(this)));
            customStyles = customStyles?.Select(s => s == null ? null : new GUIStyle(s)).ToArray();
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        static GUISkin skinField, defaultSkin;

        // Button texts the host pressed; the next button drawn with one of them reports the click, once.
        internal static readonly List<string> pressed = new List<string>();

        internal static bool Clicked(string text) { return text != null && pressed.Remove(text); }

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static GUISkin skin
        {
            get
            {
                if (skinField != null) return skinField;
                if (defaultSkin == null) { defaultSkin = ScriptableObject.CreateInstance<GUISkin>(); defaultSkin.name = "GameSkin"; }
                return defaultSkin;
            }
            set { skinField = value; }
        }

        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return Clicked(text); }
        /// <summary>
        /// The value comes back unchanged, because only the button methods consult the pressed
        /// list, so a toggle never flips here; in Unity a click on it inverts the value.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        /// <summary>
        /// The text comes back unchanged, so no typing ever reaches a field here, whereas Unity
        /// returns the edited text.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Each overload returns the position it was given, so the view never scrolls here, whereas
        /// in Unity the result carries the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }

        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }

        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }

        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(content?.text); }
        /// <summary>
        /// As with GUI.Toggle, the value is returned as given, so this toggle never changes state
        /// when clicked, unlike Unity's.
        /// </summary>
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
    }

    public sealed class TouchScreenKeyboard
    {
        // The keyboard now open; the host types into it (text) and closes it (done, wasCanceled).
        internal static TouchScreenKeyboard current;

        TouchScreenKeyboard(string text) { this.text = text ?? ""; active = true; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            if (current != null) current.active = false;
            return current = new TouchScreenKeyboard(text);
        }

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; internal set; }
        public bool wasCanceled { get; internal set; }
        public static bool visible { get { return current != null && current.active && !current.done; } }
    }
}
