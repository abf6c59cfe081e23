// Stand-in for the suite's shared namespaces (DevExpress.Utils, DevExpress.Data, DevExpress.Skins,
// DevExpress.LookAndFeel), written from PublicLib's callers: only the members they use.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceObject
    {
        public static Font DefaultFont { get; set; } = new Font("Tahoma", 9);
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    /// <summary>The application-wide default appearances whose fonts the language switch replaces.</summary>
    public static class AppearanceDefault
    {
        public static AppearanceObject Control { get; } = new AppearanceObject();
        public static AppearanceObject Window { get; } = new AppearanceObject();
        public static AppearanceObject Empty { get; } = new AppearanceObject();
    }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }

    public class OptionsLayoutBase
    {
        public static OptionsLayoutBase FullLayout { get; } = new OptionsLayoutBase();
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public UserLookAndFeel ActiveLookAndFeel { get { return this; } }
    }
}

namespace DevExpress.Skins
{
    public static class CommonColors
    {
        public const string Highlight = "Highlight";
    }

    public class SkinColors
    {
        public Color GetColor(string name)
        {
            // Returns fixed colours, pale yellow for Highlight and the system window colour for
            // any other name, unlike DevExpress, which reads colours from the active skin.
            return name == CommonColors.Highlight ? Color.FromArgb(255, 255, 160) : SystemColors.Window;
        }
    }

    public class Skin
    {
        public SkinColors Colors { get; } = new SkinColors();
    }

    public static class CommonSkins
    {
        static readonly Skin m_Skin = new Skin();
        /// <summary>
        /// Ignores its argument and always returns one shared skin, unlike DevExpress, which
        /// returns the skin of the given look and feel.
        /// </summary>
        public static Skin GetSkin(object lookAndFeel) { return m_Skin; }
    }
}
