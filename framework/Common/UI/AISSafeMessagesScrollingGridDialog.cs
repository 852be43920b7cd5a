using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>The AIS safety messages list.</summary>
    public class AISSafeMessagesScrollingGridDialog : NavScrollingGridDialog
    {
        public AISSafeMessagesScrollingGridDialog() : base("_dialogAISMessagesList")
        {
            DialogTitle = LT.Get("AIS Safety Messages");
            GridInitialise(3, 45, new float[] { 0.25f, 0.25f, 0.5f });
            GridAddHeaderRow("row0", new string[] { LT.Get("Time"), LT.Get("From"), LT.Get("Message") });
        }

        /// <summary>Each row is the message's key followed by its cells.</summary>
        public void UpdateAISList(string[][] rows, string selectedKey)
        {
            ShowRows(rows, selectedKey);
        }
    }
}
