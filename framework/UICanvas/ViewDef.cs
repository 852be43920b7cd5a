using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// A view: its id, the soft-key panel it shows and what creates its interaction handler;
    /// Position is where the cursor was when the view was entered.
    /// </summary>
    public class ViewDef
    {
        public ViewDef(string viewID, string panelName) : this(viewID, panelName, null)
        {
        }

        public ViewDef(string viewID, string panelName, InteractionHandlerCreator creator)
        {
            Name = viewID;
            PanelName = panelName;
            Creator = creator;
        }

        public string Name { get; }
        public string PanelName { get; }
        public InteractionHandlerCreator Creator { get; }
        public GlobePoint Position { get; private set; }

        /// <summary>
        /// This view entered at a position.
        /// </summary>
        public ViewDef At(GlobePoint position)
        {
            ViewDef view = (ViewDef)MemberwiseClone();
            view.Position = position;
            return view;
        }
    }
}
