/*
 * Turns a named Menu element of Menus.xml into a SoftKeyMenu. Each Panel child becomes a panel,
 * each Label child a centred label, and every other child a MultiButton whose text, kind, slider
 * range, toggle children and event handlers come from its attributes. Event attributes hold
 * indexes into the caller's delegate list, so the order of that list must match the numbers in the
 * XML. The XML is loaded on first use and cached for the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.UI
{
    /// <summary>
    /// Builds soft-key menus from the menu definitions (Menus.xml beside the program, format described there)
    /// and binds each key event to the handler at the position the definition gives in the delegate list.
    /// </summary>
    public class MenuController
    {
        private const string DefinitionFile = "Menus.xml";
        private static XmlDocument _Definitions;

        /// <summary>
        /// Maps an XML attribute name to the MultiButton event it binds; e.g. clicked="2" adds
        /// delegates[2] to MultiClicked. Attributes not in this table are not treated as events.
        /// </summary>
        private static readonly Dictionary<string, string> Events = new Dictionary<string, string>
        {
            { "changed", "MultiChanged" },
            { "clicked", "MultiClicked" },
            { "value", "ValueChanged" },
            { "ok", "OKClicked" },
            { "cancel", "CancelClicked" },
            { "close", "CloseClicked" }
        };

        public SoftKeyMenu GetMenu(ApplicationMenu menu, ArrayList delegates)
        {
            return Build(menu.ToString(), delegates);
        }

        public SoftKeyMenu GetMenu(ApplicationDialogMenu menu, ArrayList delegates, string dialogKey)
        {
            SoftKeyMenu built = Build(menu.ToString(), delegates);
            built.Name = dialogKey;
            return built;
        }

        private static XmlDocument Definitions
        {
            get
            {
                // The file is read from the program's base directory. If it is missing or
                // malformed, every call throws here until a load succeeds, because the field is
                // set only after Load returns.
                if (_Definitions == null)
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefinitionFile));
                    _Definitions = document;
                }
                return _Definitions;
            }
        }

        /// <summary>The menu opens on its first panel.</summary>
        private static SoftKeyMenu Build(string menuName, ArrayList delegates)
        {
            XmlNode definition = Definitions.SelectSingleNode("/Menus/Menu[@name='" + menuName + "']");
            if (definition == null)
                throw new ArgumentException("No menu definition " + menuName);

            SoftKeyMenu menu = new SoftKeyMenu();
            string first = null;
            foreach (XmlElement panel in definition.SelectNodes("Panel"))
            {
                string panelName = panel.GetAttribute("name");
                // The first Panel in document order is remembered so the menu opens there; with no
                // panels, first stays null and SetCurrentPanel gets null.
                if (first == null)
                    first = panelName;
                foreach (XmlElement key in panel.SelectNodes("*"))
                {
                    if (key.Name == "Label")
                        menu.AddControl(panelName, NewLabel(key));
                    else
                        menu.AddButton(panelName, NewButton(key, delegates));
                }
            }
            menu.SetCurrentPanel(first);
            return menu;
        }

        private static Label NewLabel(XmlElement definition)
        {
            Label label = new Label();
            label.Name = definition.GetAttribute("name");
            label.TextAlign = ContentAlignment.MiddleCenter;
            if (definition.HasAttribute("text"))
                label.Text = LT.Get(definition.GetAttribute("text")).Replace('|', '\n');
            return label;
        }

        private static MultiButton NewButton(XmlElement definition, ArrayList delegates)
        {
            MultiButton button = new MultiButton(definition.GetAttribute("name"), LT.Get(definition.GetAttribute("text")));
            if (definition.HasAttribute("kind"))
                button.Kind = (MultiButton.ButtonKind)Enum.Parse(typeof(MultiButton.ButtonKind), definition.GetAttribute("kind"), true);
            if (definition.HasAttribute("setting"))
                button.SettingID = definition.GetAttribute("setting");
            // Slider attributes missing from the XML keep the button's own defaults; e.g. min="0"
            // max="10" with no step keeps the default step.
            if (button.Kind == MultiButton.ButtonKind.Slider)
            {
                button.SliderMinimum = Number(definition, "min", button.SliderMinimum);
                button.SliderMaximum = Number(definition, "max", button.SliderMaximum);
                button.SliderStep = Number(definition, "step", button.SliderStep);
                button.SliderSmallTickSuffix = definition.GetAttribute("suffix");
            }

            XmlNodeList children = definition.SelectNodes("Child");
            // A toggle with no Child elements gets On and Off children and starts off; a toggle
            // with Child elements uses only those.
            if (children.Count == 0 && button.Kind == MultiButton.ButtonKind.Toggle)
            {
                button.AddChild(LT.Get("On"), "On");
                button.AddChild(LT.Get("Off"), "Off");
                button.SetOff();
            }
            foreach (XmlElement child in children)
            {
                string data = child.GetAttribute("data");
                // A child without text shows its data value run through LT.Get, which returns the
                // key itself when Strings.txt lacks it.
                button.AddChild(LT.Get(child.HasAttribute("text") ? child.GetAttribute("text") : data), data);
            }

            foreach (XmlAttribute attribute in definition.Attributes)
            {
                string eventName;
                if (Events.TryGetValue(attribute.Name, out eventName))
                {
                    // The attribute value is an index into delegates. A bad number throws
                    // FormatException or ArgumentOutOfRangeException, and an entry that isn't a
                    // Delegate throws InvalidCastException.
                    Delegate handler = (Delegate)delegates[int.Parse(attribute.Value, CultureInfo.InvariantCulture)];
                    // Binds by event name through reflection, so the delegate's type must match
                    // that event's handler type.
                    typeof(MultiButton).GetEvent(eventName).AddEventHandler(button, handler);
                }
            }
            return button;
        }

        /// <summary>
        /// Parses with the invariant culture, so "0.5" is read the same under any locale.
        /// </summary>
        private static float Number(XmlElement definition, string attribute, float otherwise)
        {
            return definition.HasAttribute(attribute)
                ? float.Parse(definition.GetAttribute(attribute), CultureInfo.InvariantCulture)
                : otherwise;
        }
    }
}
