using System.Windows.Forms;

namespace Torrimex.Toolkit.SettingsPanel
{
    /// <summary>
    /// Lists the given objects and the registered settings owners; the one chosen is shown in a property
    /// grid. Texts in the list are headings.
    /// </summary>
    public class PropertiesForm : System.Windows.Forms.Form
    {
        private readonly ListBox _Objects = new ListBox();
        private readonly PropertyGrid _Grid = new PropertyGrid();

        public PropertiesForm(object[] objects)
        {
            Text = "Properties";
            Size = new System.Drawing.Size(640, 520);
            _Grid.Dock = DockStyle.Fill;
            _Objects.Dock = DockStyle.Left;
            _Objects.Width = 200;
            foreach (object o in objects)
            {
                if (o != null)
                    _Objects.Items.Add(o);
            }
            foreach (object o in SettingsManager.Instance.Owners)
            {
                if (!_Objects.Items.Contains(o))
                    _Objects.Items.Add(o);
            }
            _Objects.SelectedIndexChanged += delegate
            {
                object selected = _Objects.SelectedItem;
                _Grid.SelectedObject = selected is string ? null : selected;
            };
            Controls.Add(_Grid);
            Controls.Add(_Objects);
        }
    }
}
