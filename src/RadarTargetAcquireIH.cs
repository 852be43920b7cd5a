using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Logging;

using Torrimex.Obdatra.Applications.AbstractChart;

namespace Torrimex.Obdatra.Applications.Chart
{
    /// <summary>
    /// Summary description for RadarTargetAcquireIH.
    /// </summary>
    public class RadarTargetAcquireIH : InteractionHandler
    {
        ChartCanvas _Canvas;
        TargetTypeEnum _Type;

        public void SetAquiredTargetType( TargetTypeEnum type )
        {
            // Takes the lock on the base Canvas object, not on _Canvas, while changing the type.
            lock( Canvas )
            {
                _Type = type;
            }
        }

        public RadarTargetAcquireIH( ChartCanvas canvas )
        {
            _Canvas = canvas;
        }

        public override bool MouseMove( object sender, MouseEventArgs ev )
        {
            _Canvas.SetCursor( CursorManager.Instance.EditCursor );
            return true;
        }

        /// <summary>
        /// Handler for mouse down.
        /// </summary>
        /// <param name="ev"></param>
        /// <param name="sticky"></param>
        /// <returns>True if event was handled</returns>
        /// <devdoc>
        /// User may chose to mouse down and not up over an enabled control, in which case we get the
        /// mouse down event but not the mouse up. As this can leave controls unlocked, the controls
        /// need to be set to sticky.
        /// </devdoc>
        public override bool MouseDown( object sender, MouseEventArgs ev, ref bool sticky )
        {
            // The position comes from CursorPosition(), not from the event coordinates.
            GlobePoint p = CursorPosition();
            Layer targetLayer = _Canvas.GetLayer( RadarLayerEnum.RadarLayer.ToString() );
            // Without a radar layer nothing is acquired and the base handler takes the press.
            if( targetLayer != null )
            {
                IGlobeContext g = Canvas.GetContext();
                TargetSymbol targetSymbol = targetLayer.FindFirst( g, p ) as TargetSymbol;
                // Only a press on empty chart acquires. A press on an existing target goes to the
                // base handler.
                if( targetSymbol == null )
                {

                    // we need to aquire a target
                    SharedModuleManager.RadarTargetHandler.AcquireTarget( p );
                    // Handled here, so sticky is left as passed in.
                    return true;
                }
            }
            return base.MouseDown( sender, ev, ref sticky );
        }
    }
}
