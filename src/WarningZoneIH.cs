/*
 * Lets the user resize a user object's warning zone by dragging on the chart, and draws that zone
 * as a shape. UserObject must be set first; until then Adjust does nothing. Each mouse down,
 * left-button drag and mouse up stores the cursor pixel and rebuilds a circle centred on the
 * object. Its radius is the rhumb-line distance to the cursor, which is reported through
 * RadiusDisplay before the canvas is redrawn. Mouse up also switches the UI back to menu mode.
 */
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.AIS.Torrimex;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Logging;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Applications;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.AbstractChart;

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Summary description for WarningZoneIH.
	/// </summary>
	public class WarningZoneIH : InteractionHandler, IShape, IPosition
	{
        ChartCanvas _Canvas;
        UserObject _UserObject;
        Circle _Circle;
        /// <summary>
        /// The cursor is kept in device pixels, so Position re-derives the globe point through the
        /// canvas context on every read.
        /// </summary>
        Point _Point;
        RadiusDisplay _RadiusDisplay = null;

        public WarningZoneIH(ChartCanvas canvas)
		{
            _Canvas = canvas;
		}

        public string TypeName
        {
            get
            {
                return "WarningZoneIH";
            }
        }

        public UserObject UserObject
        {
            get
            {
                return _UserObject;
            }
            set
            {
                _UserObject = value;
                // Seeds the circle with the object's stored radius, so the existing zone is drawn
                // before any dragging. A null value throws here.
                _Circle = new Circle( _UserObject.Position, _UserObject.WarningZonesRadius );
            }
        }

        public RadiusDisplay RadiusDisplay
        {
            set { _RadiusDisplay = value; }
        }

        public Circle Circle
        {
            get { return _Circle; }
        }

        void Adjust( MouseEventArgs ev )
        {
            if( _UserObject != null )
            {
                // The point must be stored before Radius is called, because Radius reads Position,
                // which reads _Point.
                _Point = new Point( ev.X, ev.Y );
                Distance distance = Radius();
                _Circle = new Circle( _UserObject.Position, distance );
                if( _RadiusDisplay != null )
                    _RadiusDisplay( distance );

                _Canvas.Redraw();
            }
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            // Stickiness is requested only when the cursor manager reports the sticky-mouse-move
            // feature as missing.
            sticky = CursorManager.Instance.MissingFeature( CursorFeature.StickyMouseMove );
            Adjust( ev );
            return true;
        }

        public override bool MouseMove(object sender, MouseEventArgs ev)
        {
            // Only left-button drags resize the zone; a plain hover leaves it unchanged.
            if( ev.Button == MouseButtons.Left )
            {
                Adjust( ev );
            }
            return true;
        }

        public override bool MouseUp( object sender, MouseEventArgs ev )
        {
            // The final Adjust fixes the radius at the release point before the menu mode is
            // restored.
            Adjust( ev );
            SharedModuleManager.UIModeHandler.SetMenuModeAndNotify();
            return true;
        }

        private Distance Radius()
        {
            // Distance is measured along a loxodrome. For example, a cursor one nautical mile due
            // east of the object gives a one-mile radius.
            IGlobeCalc globeCalc = GlobeCalc.Instance( Curve.Loxodrome );
            return globeCalc.Length( _UserObject.Position, Position );
        }

        #region IShape interface functions
        public void Draw(IGlobeContext g)
        {
            if( _Circle != null )
            {
                g.Pen = UserObjectResources.Instance(DraggableHandleType.Start).GetSharedPen(UOColorEnum.WarningZone);
                g.Brush = null;
                _Circle.Draw(g);
            }
        }

        public bool Contains(IGlobeContext g, GlobePoint pos)
        {
            // The zone never reports a hit, so picking on the chart passes through it.
            return false;
        }

        public string Label
        {
            get
            {
                return string.Empty;
            }
            set
            {}
        }

        /// <summary>
        /// Only the stored pixel changes here; the circle keeps its old radius until the next
        /// Adjust.
        /// </summary>
        public void Move(GlobePoint pos)
        {
            Position = pos;
        }

        public void OnRemove()
        {
            // References are released, and Position can no longer be used afterwards because it
            // needs the canvas.
            _UserObject = null;
            _Canvas = null;
            _Circle = null;
            _RadiusDisplay = null;
        }

        public GlobePoint Position
        {
            get
            {
                return _Canvas.GetContext().ToGlobe(_Point);
            }
            set
            {
                _Point = _Canvas.GetContext().ToDev(value);
            }
        }
	    public override bool InitialSimDownValue
	    {
	        get { return true; } 
	    }
	    #endregion
	}
}
