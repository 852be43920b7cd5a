using System;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Applications;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Logging;

using Torrimex.Obdatra.Applications.AbstractChart;

namespace Torrimex.Obdatra.Applications.Chart
{
    /// <summary>
    /// Summary description for RadarTargetDataIH.
    /// </summary>
    public class RadarTargetDataIH : InteractionHandler
    {
        ChartCanvas _Canvas;
        TargetSymbol _Target = null;

        /// <summary>
        /// Hides both layers without removing them; SaveState stores nothing else, and RestoreState
        /// re-derives the flags from the canvas settings.
        /// </summary>
        void Clear()
        {
            TargetVisible = false;
            HistoryVisible = false;
        }

        #region Create Widgets and Layers
        /// <summary>
        /// Creates the layers.
        /// </summary>
        void CreateLayers()
        {
            // Errors are only traced, so construction never fails here; a missing layer then makes
            // the visibility setters do nothing.
            try
            {
                // All layer access in these members locks the canvas, so it is serialized with
                // other code locking the same object.
                lock( _Canvas )
                {
                    // we need to check if the Radar layer exists and add it if it does not.
                    string radarLayerName = RadarLayerEnum.RadarLayer.ToString();
                    Layer radarLayer = _Canvas.GetLayer( radarLayerName );
                    // Created only when absent, so repeated calls from the constructor and
                    // RestoreState never add a second layer.
                    if( radarLayer == null )
                    {
                        radarLayer = new Layer( radarLayerName );
                        _Canvas.Add( radarLayer );
                    }
                    // The enabled state follows the canvas setting on every call.
                    radarLayer.Enabled = _Canvas.MarpaTargets;

                    // we need to check if the History layer exists and add it if it does not.
                    string historySymbolLayerName = RadarLayerEnum.HistorySymbolLayer.ToString();
                    Layer historyLayer = _Canvas.GetLayer(historySymbolLayerName);
                    if( historyLayer == null )
                    {
                        historyLayer = new Layer( historySymbolLayerName );
                        _Canvas.Add( historyLayer );
                    }
                    historyLayer.Enabled = _Canvas.ShowTargetHistory;
                }
            }
            catch( Exception ex )
            {
                TraceLogFilter.Default.WriteLine( System.Diagnostics.TraceLevel.Error, ex.Message );
            }
        }

        /// <summary>
        /// Visibility of radar targets.
        /// </summary>
        public bool TargetVisible
        {
            get
            {
                bool visible = false;

                lock( _Canvas )
                {
                    Layer radarLayer = _Canvas.GetLayer( RadarLayerEnum.RadarLayer.ToString() );
                    // A missing layer reads as not visible.
                    visible = radarLayer != null && radarLayer.Enabled;
                }

                return visible;
            }
            set
            {
                lock( _Canvas )
                {
                    string radarLayerName = RadarLayerEnum.RadarLayer.ToString();
                    Layer radarLayer = _Canvas.GetLayer( radarLayerName );
                    if( radarLayer != null )
                    {
                        radarLayer.Enabled = value;
                    }
                }
            }
        }
        /// <summary>
        /// Visibility of radar history.
        /// </summary>
        public bool HistoryVisible
        {
            get
            {
                bool visible = false;

                lock( _Canvas )
                {
                    // Unlike TargetVisible, this reports the canvas's ShowTargetHistory setting,
                    // not the layer's Enabled flag, so the setter does not change what is read
                    // here.
                    visible = _Canvas.ShowTargetHistory;
                }

                return visible;
            }
            set
            {
                lock( _Canvas )
                {
                    string historySymbolLayerName = RadarLayerEnum.HistorySymbolLayer.ToString();
                    Layer historyLayer = _Canvas.GetLayer( historySymbolLayerName );
                    if( historyLayer != null )
                    {
                        historyLayer.Enabled = value;
                    }
                }
            }
        }


        /// <summary>
        /// Save the state of the target data.
        /// </summary>
        public void SaveState()
        {
            Clear();
        }

        /// <summary>
        /// Restore the state of the target data.
        /// </summary>
        public void RestoreState()
        {
            CreateLayers();
        }
        #endregion


        public RadarTargetDataIH( ChartCanvas canvas )
        {
            _Canvas = canvas;

            // Create the layers to hold the target and history symbols.
            // This may not create new layers if they already exist.
            CreateLayers();
        }

        public override bool MouseMove( object sender, MouseEventArgs ev )
        {
            // The edit cursor is set on every move, whether or not a target is under it.
            _Canvas.SetCursor( CursorManager.Instance.EditCursor );
            return true;
        }

        #region CPA Display Control
        /// <summary>
        /// Hides the CPA.
        /// </summary>
        public void HideCPA()
        {
            if( _Target != null )
            {
                _Target.ShowCPA = false;
            }
        }

        /// <summary>
        /// Shows the CPA.
        /// </summary>
        public void ShowCPA()
        {
            if( _Target != null )
            {
                _Target.ShowCPA = true;
            }
        }
        #endregion

        #region Details Display Control
        /// <summary>
        /// Hides the details.
        /// </summary>
        public void HideDetails()
        {
            if( _Target != null )
            {
                _Target.ShowDetails = false;
            }
        }

        /// <summary>
        /// Shows the details.
        /// </summary>
        public void ShowDetails()
        {
            if( _Target != null )
            {
                _Target.ShowDetails = true;
            }
        }
        #endregion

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
            // Only the radar layer is hit-tested; a press off any target keeps the previous target
            // and what it shows.
            GlobePoint p = CursorPosition();
            Layer targetLayer = _Canvas.GetLayer( RadarLayerEnum.RadarLayer.ToString() );
            if( targetLayer != null )
            {
                IGlobeContext g = Canvas.GetContext();
                TargetSymbol targetSymbol = targetLayer.FindFirst( g, p ) as TargetSymbol;
                if( targetSymbol != null )
                {
                    // first cleanup any other target if it exists
                    if( _Target != null )
                    {
                        _Target.ShowCPA = false;
                        _Target.ShowDetails = false;
                    }

                    // now display our required information
                    _Target = targetSymbol;
                    // Selected lasts only while pressed, since MouseUp clears it; ShowDetails
                    // stays on.
                    _Target.Selected = true;
                    _Target.ShowDetails = true;

                    // Without these settings CPA is left as it is, which is off when the same
                    // target is pressed again.
                    ISharedTargetUISettings settings = Canvas as ISharedTargetUISettings;
                    if( settings != null )
                    {
                        _Target.ShowCPA = settings.ShowCPA;
                    }
                }
            }
            return base.MouseDown( sender, ev, ref sticky );
        }

        public override bool MouseUp( object sender, MouseEventArgs ev )
        {
            if( _Target != null )
            {
                _Target.Selected = false;
            }
            return base.MouseUp( sender, ev );
        }
    }
}
