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
            _Name = viewID;
            _PanelName = panelName;
            _Creator = creator;
        }

        private readonly string _Name;
        public string Name
        {
            get { return _Name; }
        }

        private readonly string _PanelName;
        public string PanelName
        {
            get { return _PanelName; }
        }

        private readonly InteractionHandlerCreator _Creator;
        public InteractionHandlerCreator Creator
        {
            get { return _Creator; }
        }

        private GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
            private set { _Position = value; }
        }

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
