/*
 * Holds two fixed themes, each mapping string keys to colours and fonts that the private
 * constructor fills once. Callers read them through GetColor and GetFont, and get dialog sizes and
 * a location from fixed values. Six constructor colours fan out to twelve colour keys, so several
 * keys share one value.
 */
using System.Collections.Generic;
using System.Drawing;
using Torrimex.Obdatra.UI;

namespace Torrimex.Obdatra.Theme
{
    /// <summary>
    /// A display theme (Bright for day, Dim for night): the named colours and fonts of
    /// panes, dialogs and the status bar, and the sizes and places of the smaller dialogs.
    /// </summary>
    public class ObdatraTheme
    {
        public static readonly ObdatraTheme Bright = new ObdatraTheme("Bright", Color.White, Color.Black,
            Color.SteelBlue, Color.White, Color.Gold, Color.Gainsboro);
        public static readonly ObdatraTheme Dim = new ObdatraTheme("Dim", Color.Black, Color.FromArgb(190, 40, 40),
            Color.FromArgb(70, 0, 0), Color.FromArgb(220, 60, 60), Color.FromArgb(110, 40, 0), Color.FromArgb(24, 0, 0));

        private readonly Dictionary<string, Color> _Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, System.Drawing.Font> _Fonts = new Dictionary<string, System.Drawing.Font>();

        private ObdatraTheme(string name, Color back, Color fore, Color accent, Color accentFore, Color selection, Color bar)
        {
            _Name = name;
            // Border and back get the same colour, so an inactive pane border has the pane's own
            // colour; only the active border takes the accent.
            _Colors["PaneBackColor"] = back;
            _Colors["PaneBorderColor"] = back;
            _Colors["PaneActiveBorderColor"] = accent;
            _Colors["DialogBackColor"] = back;
            _Colors["DialogForeColor"] = fore;
            _Colors["DialogTitleBackColor"] = accent;
            _Colors["DialogTitleForeColor"] = accentFore;
            _Colors["SelectionBackColor"] = selection;
            _Colors["SelectionForeColor"] = fore;
            _Colors["GridLineColor"] = bar;
            _Colors["StatusBarBackColor"] = bar;
            _Colors["StatusBarForeColor"] = fore;
            // Each theme instance creates its own three Font objects.
            _Fonts["DialogFont"] = new System.Drawing.Font(FontFamily.GenericSansSerif, 10f);
            _Fonts["DialogTitleFont"] = new System.Drawing.Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold);
            _Fonts["StatusBarFont"] = new System.Drawing.Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
        }

        private readonly string _Name;
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Throws KeyNotFoundException for any key the constructor did not set.
        /// </summary>
        public Color GetColor(string key)
        {
            return _Colors[key];
        }

        public System.Drawing.Font GetFont(string key)
        {
            return _Fonts[key];
        }

        /// <summary>
        /// Widest gives 600x420; every other value, NavTextboxEditDialog included, falls to
        /// 600x160.
        /// </summary>
        public Size GetSize(ThemeSize size)
        {
            switch (size)
            {
                case ThemeSize.Widest:
                    return new Size(600, 420);
                default:
                    return new Size(600, 160);
            }
        }

        /// <summary>
        /// Returns (4, 120) whatever location is asked for.
        /// </summary>
        public Point GetLocation(ThemeLocation location)
        {
            return new Point(4, 120);
        }
    }
}
