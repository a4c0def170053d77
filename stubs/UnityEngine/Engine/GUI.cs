// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI as plain state: nothing is drawn. A Button returns true only for a click a
    /// caller has asked for with Click(label) (matches the button's text or tooltip) or
    /// ClickAt(point) (GUI coordinates, top-left origin); clicks last until the end of the next
    /// FrameDriver.Frame. Controls with a tooltip under the mouse set GUI.tooltip.
    /// </summary>
    public static partial class GUI
    {
        private struct PendingClick
        {
            public string Label;
            public Vector2? Point;
            public int Button;
        }

        private static readonly List<PendingClick> s_clicks = new List<PendingClick>();

        public static string tooltip { get; set; } = "";

        public static Color backgroundColor { get; set; } = Color.white;

        /// <summary>Test hook: buttons whose text or tooltip is label report a click with the mouse button.</summary>
        public static void Click(string label, int mouseButton = 0)
        {
            s_clicks.Add(new PendingClick { Label = label, Button = mouseButton });
        }

        /// <summary>Test hook: buttons whose rect holds the point (GUI coordinates, top-left origin) report a click.</summary>
        public static void ClickAt(Vector2 guiPoint, int mouseButton = 0)
        {
            s_clicks.Add(new PendingClick { Point = guiPoint, Button = mouseButton });
        }

        /// <summary>Start of an OnGUI pass: the tooltip is cleared and the event takes the mouse position.</summary>
        internal static void BeginPass()
        {
            tooltip = "";
            Vector3 mouse = Input.mousePosition;
            Event.current.mousePosition = new Vector2(mouse.x, Screen.height - mouse.y);
        }

        internal static void EndFrame() => s_clicks.Clear();

        internal static void Reset()
        {
            EndFrame();
            tooltip = "";
            backgroundColor = Color.white;
            Event.current = new Event();
        }

        private static void Hover(Rect position, GUIContent content)
        {
            if (content != null && !string.IsNullOrEmpty(content.tooltip) && position.Contains(Event.current.mousePosition))
                tooltip = content.tooltip;
        }

        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text), GUIStyle.none);

        public static bool Button(Rect position, string text, GUIStyle style) => Button(position, new GUIContent(text), style);

        public static bool Button(Rect position, GUIContent content) => Button(position, content, GUIStyle.none);

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            Hover(position, content);
            foreach (PendingClick click in s_clicks)
            {
                bool hit = click.Point.HasValue
                    ? position.Contains(click.Point.Value)
                    : content != null && !string.IsNullOrEmpty(click.Label) && (content.text == click.Label || content.tooltip == click.Label);
                if (hit)
                {
                    Event.current.button = click.Button;
                    return true;
                }
            }
            return false;
        }

        public static void Label(Rect position, string text) => Label(position, new GUIContent(text), GUIStyle.none);

        public static void Label(Rect position, string text, GUIStyle style) => Label(position, new GUIContent(text), style);

        public static void Label(Rect position, GUIContent content) => Label(position, content, GUIStyle.none);

        public static void Label(Rect position, GUIContent content, GUIStyle style) => Hover(position, content);

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    /// <summary>Only the values callers set; a string converts to a style of that name.</summary>
    public sealed partial class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            fontSize = other.fontSize;
        }

        public static GUIStyle none => new GUIStyle();

        public string name { get; set; } = "";

        public int fontSize { get; set; }

        public static implicit operator GUIStyle(string str) => new GUIStyle { name = str };
    }

    public partial class GUIContent
    {
        public GUIContent()
        {
        }

        public GUIContent(string text) : this(text, "")
        {
        }

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }

        public string text { get; set; } = "";

        public string tooltip { get; set; } = "";
    }

    /// <summary>The GUI event of the current pass (never null here): which mouse button clicked, and where.</summary>
    public sealed partial class Event
    {
        public static Event current { get; set; } = new Event();

        public int button { get; set; }

        public Vector2 mousePosition { get; set; }
    }

    public partial class GUIUtility
    {
        /// <summary>The stand-in's clipboard.</summary>
        public static string systemCopyBuffer { get; set; } = "";

        /// <summary>No GUI groups or matrix: screen (top-left origin) and GUI points are the same.</summary>
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => screenPoint;
    }

    /// <summary>Copy puts the selected text (SelectAll selects it all) on GUIUtility.systemCopyBuffer.</summary>
    public partial class TextEditor
    {
        private bool m_allSelected;

        public string text { get; set; } = "";

        public void SelectAll() => m_allSelected = true;

        public void Copy()
        {
            if (m_allSelected)
                GUIUtility.systemCopyBuffer = text;
        }
    }

    /// <summary>Draws nothing; keeps the colour.</summary>
    public sealed partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
