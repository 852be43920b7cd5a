using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>The AIS ship list.</summary>
    public class AISSourcesScrollingGridDialog : NavScrollingGridDialog
    {
        public AISSourcesScrollingGridDialog() : base("_dialogAISList")
        {
            DialogTitle = LT.Get("AIS Targets");
            GridInitialise(3, 45);
            GridAddHeaderRow("row0", new string[] { LT.Get("Name"), LT.Get("MMSI"), LT.Get("Range") });
        }

        /// <summary>Each row is the ship's key followed by its cells.</summary>
        public void UpdateAISList(string[][] rows, string selectedKey)
        {
            ShowRows(rows, selectedKey);
        }
    }
}
