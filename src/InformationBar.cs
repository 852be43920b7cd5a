/*
 * Formats the chart's status text and pushes it to the ChartCanvasContainer as a position line, a
 * scale label and a voyage line. Callers feed it through the IPositionInfo and IVoyageInfo
 * setters, and CursorVisible decides whether cursor or vessel positions are accepted. Each
 * accepted position rebuilds the position line at once and also stores a range and bearing text in
 * _RB. _RB, like the SOG, COG and heading strings preformatted by their setters, only appears when
 * UpdateVoyageInfo next runs. Which voyage items appear is fixed by application settings read when
 * the instance is created.
 */
using System;
using System.Drawing;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.SharedLocalModules;
using System.Text;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Applications.AbstractChart.Info;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.SetupProperties;

namespace Torrimex.Obdatra.Applications.Chart
{
    public class InformationBar : IPositionInfo, IChartInfo, IVoyageInfo
    {
        #region Statics

        public static readonly GlobePoint Undefined = new GlobePoint(Angle.Deg(91.0), Angle.Zero);
		public static readonly string lblCOG = LT.Get("COG");
		public static readonly string lblSOG = LT.Get("SOG");
		public static readonly string lblHDG = LT.Get("HDG");
		public static readonly string lblRB  = LT.Get("R/B");

		#region Translation

		private static readonly string BoatLabel = LT.Get("Coord|Boat");
		private static readonly string CursorLabel = LT.Get("Coord|Cursor");

		private static readonly string NormalScale = LT.Get("ScaleState|Normal");
		private static readonly string Underscale = LT.Get("ScaleState|Underscale");
		private static readonly string Overscale = LT.Get("ScaleState|Overscale");
		private static readonly string ScaleUnknown = LT.Get("ScaleState|Unknown");
		private static readonly string ScaleMin = LT.Get("ScaleState|Min");
		private static readonly string ScaleMax = LT.Get("ScaleState|Max");

		#endregion
        #endregion

        /// <summary>
        /// Chooses how UpdatePosition renders _Pos and takes effect on the next position update.
        /// </summary>
        private CoordinateSystemEnum _CoordSystem;

        private ChartCanvasContainer _Container;
        private IGlobeContext _GlobeContext;
        private string _Label = "";
        /// <summary>
        /// Used by the waypoint and marker range and bearing modes, and holds Undefined until
        /// ReferencePosition is set.
        /// </summary>
        private GlobePoint _Reference;
        private GlobePoint _Pos;
        private TDPair _TDPair;
        private bool _CursorVisible;

		// Active activeVoyage
		private bool _ShowRoute = AppSettingsHelper.ChartExtraInfo("ROUTE");
		/// <summary>
		/// Starts null, and UpdateVoyageInfo reads its Length when route display is on, so Route
		/// must be set before the first such call.
		/// </summary>
		private string _RouteName;
		private bool _IsActive;

		// Underway
		private bool _ShowUnderway = AppSettingsHelper.ChartExtraInfo("UND");
		private bool _Underway;

		// COG
		private bool _ShowCOG = AppSettingsHelper.ChartExtraInfo("COG");
		private string _COG;

		// SOG
		private bool _ShowSOG = AppSettingsHelper.ChartExtraInfo("SOG");
		private string _SOG;

		// Heading
		private bool _ShowHeading = AppSettingsHelper.ChartExtraInfo("HDG");
		private string _Heading;

		// Selection
		private bool _ShowSelectionInfo = AppSettingsHelper.ChartExtraInfo("SEL");

		private bool _ShowChartViewName = AppSettingsHelper.ChartExtraInfo("VIEW");

		private bool _ShowRangeBearing = AppSettingsHelper.ChartExtraInfo("RB");
		private string _RB;

		private bool _ShowHeadingSource = AppSettingsHelper.ChartExtraInfo("HS");

		public InformationBar(ChartCanvasContainer container)
		{
			_Container = container;
			_Reference = Undefined;
		}

		/// <summary>
		/// Clears the Approximate flag before matching, so an approximate state shows the same
		/// label as the exact one. Any other combination yields an empty label.
		/// </summary>
		private string ScaleStateLabel(ScaleState ss)
		{
			switch (ss & ~ScaleState.Approximate)
			{
			case ScaleState.Normal: return NormalScale;
			case ScaleState.Underscale: return Underscale;
			case ScaleState.Overscale: return Overscale;
			case ScaleState.Unknown: return ScaleUnknown;
			case ScaleState.Min: return ScaleMin;
			case ScaleState.Max: return ScaleMax;
			default: return "";
			}  
		}

        /// <summary>
        /// Rebuilds the range and bearing text for the voyage line and then the position line. The
        /// target is the selected point, user object or route point, marked "[+]" or "[w]".
        /// Otherwise it is _Pos, the cursor or vessel position, marked "(+)".
        /// </summary>
        private void UpdatePosition()
        {
            GlobePoint vessel = SharedModuleManager.VoyageHandler.Position;
            string relativeIndicator = string.Empty;

            IPosition selected = SharedModuleManager.SelectionHandler.SelectedObject;
            GlobePoint selectedPos = (selected != null) ? selected.Position : GlobePoint.Zero;
            if (selected is GlobePoint && !selected.Position.IsZero)
            {
                relativeIndicator = "[+]";
            }
            else if (selected is UserObject || selected is RoutePoint)
            {
                relativeIndicator = "[w]";
            }
            else
            {
                selectedPos = _Pos;
            }

            _RB = string.Empty;
            // A missing target, or one Equals reports as matching the vessel, gives "?" instead of
            // a range and bearing.
            if (selectedPos.IsZero || vessel.Equals(selectedPos, 3))
            {
                _RB = "?";
            }
            else if (relativeIndicator == string.Empty)
            {
                relativeIndicator = "(+)";
            }
            // Geodesic distance and course from the vessel to the target. The distance text comes
            // from DistFmt and is followed by the bearing and the marker, so a selected waypoint
            // ends in "[w]".
            if (string.IsNullOrEmpty(_RB))
            {
                IGlobeCalc gc = GlobeCalc.Instance(Curve.Geodesic);
                Distance dist = gc.Length(vessel, selectedPos);
                Angle angle = gc.Course(vessel, selectedPos);
                angle.To360();
                _RB = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(dist.InMeters) + " {1:ns.Bearing.Var.Pos+u[000]}{2}", dist.InMeters, angle.InDeg, relativeIndicator);
            }

            Point cpt;

            // XY needs GlobeContext to have been set, because it converts _Pos to device pixels.
            switch (_CoordSystem)
            {
                case CoordinateSystemEnum.LatLon:
                    if (_Pos.IsZero)
                    {
                        _Container.SetPosition(string.Empty);
                    }
                    else
                    {
						// With phantom Loran on, a second line adds the GRI for the configured
						// index and the TD pair just computed in UpdatePosition(label, pos).
						if (GlobalProperties.Instance.NavigationPhantomLoran)
						{
							_Container.SetPosition(string.Format(NauticalFormatProvider.Instance, "{0}: {1:ns.Latitude} {2:ns.Longitude}\r\n{3}  {4:00000.0}  {5:00000.0}  TD", _Label, _Pos.LatDeg, _Pos.LonDeg, PhantomLoranCalc.GRI(GlobalProperties.Instance.NavigationGRIIndex), _TDPair.TDa, _TDPair.TDb));
						}
						else
						{
							_Container.SetPosition(string.Format(NauticalFormatProvider.Instance, "{0}: {1:ns.Latitude} {2:ns.Longitude}", _Label, _Pos.LatDeg, _Pos.LonDeg));
						}
					}
					break;
                case CoordinateSystemEnum.XY:
                    cpt = _GlobeContext.ToDev(_Pos);
					_Container.SetPosition(string.Format("{0}: {1},{2}", _Label, cpt.X, cpt.Y));
					break;
                case CoordinateSystemEnum.RBVessel:
                    if (_Pos.IsZero)
                    {
                        _Container.SetPosition(string.Empty);
                    }
                    else
                    {
						RangeBearing(vessel, _Pos, "from Vessel");
					}
					break;
                // The direction differs by mode. RBVessel measures from the vessel to _Pos,
                // RBWaypoint from _Pos to _Reference, and RBMarker from _Reference to _Pos.
                case CoordinateSystemEnum.RBWaypoint:
                    if (!SharedModuleManager.VoyageHandler.HasActiveRoute)
                    {
                        _Container.SetPosition("No Waypoint");
                    }
                    else
                    {
						RangeBearing(_Pos, _Reference, "to Waypoint");
					}
					break;
                case CoordinateSystemEnum.RBMarker:
                    // Tests the canvas marker position for emptiness but measures from _Reference,
                    // so ReferencePosition must hold the marker for the text to describe it.
                    if (_Container.Canvas.ChartViewHandler.MarkerPosition.IsZero)
                    {
                        _Container.SetPosition("No Marker");
                    }
                    else
                    {
						RangeBearing(_Reference, _Pos, "from Marker");
					}
					break;
                default:
                    // Will not happen as long as enumeration values is entirely covered above
                    break;
            }
        }

        /// <summary>
        /// Writes one position line holding the label, the geodesic distance and course from
        /// fromPos to toPos, and a suffix naming the reference.
        /// </summary>
        private void RangeBearing(GlobePoint fromPos, GlobePoint toPos, string suffix)
        {
			IGlobeCalc gc = GlobeCalc.Instance(Curve.Geodesic);
			Distance dist = gc.Length(fromPos, toPos);
			Angle angle = gc.Course(fromPos, toPos);
			angle.To360();
			_Container.SetPosition(string.Format(NauticalFormatProvider.Instance, "{0}: {1:ns.DistanceLarge.+u[0.00]} {2:ns.Bearing.Var.Pos+u[000]} {3}",
														 _Label, dist.InMeters, angle.InDeg, suffix));
		}

		/// <summary>
		/// Stores the label and position and computes the TDs before the shared update, so the
		/// LatLon branch formats the current pair.
		/// </summary>
		private void UpdatePosition(string label, GlobePoint pos)
        {
            _Label = label;
            _Pos = pos;

            if (GlobalProperties.Instance.NavigationPhantomLoran)
            {
                _TDPair = ToPhantomLoran(pos);
            }

			UpdatePosition();
		}

		/// <summary>
		/// Reads the GRI index and TD selection from global properties and returns the two time
		/// differences that PhantomLoranCalc gives for the position.
		/// </summary>
		private TDPair ToPhantomLoran(GlobePoint pos)
		{
			short gri = GlobalProperties.Instance.NavigationGRIIndex;
			string tds = GlobalProperties.Instance.NavigationTDs;

			double tda;
			double tdb;

            PhantomLoranCalc.TDs(gri, pos.Lat, pos.Lon, out tda, out tdb, tds, true);
			return new TDPair(tda, tdb);
		}

		#region IPositionInfo

		public IGlobeContext GlobeContext
		{
			set
			{
				_GlobeContext = value;
			}
		}

		public GlobePoint ReferencePosition
		{
			set
			{
				_Reference = value;
			}
		}

		public bool CursorVisible
		{
			set
			{
				_CursorVisible = value;
			}
		}

		/// <summary>
		/// Ignored while the cursor is hidden, just as VesselPosition is ignored while it is
		/// visible. CursorVisible must therefore be set before either position for the right one to
		/// show.
		/// </summary>
		public GlobePoint CursorPosition
		{
			set
			{
				if (_CursorVisible)
				{
					UpdatePosition(CursorLabel, value);
				}
			}
		}
		public GlobePoint VesselPosition
		{
			set
			{
				if (!_CursorVisible)
				{
					UpdatePosition(BoatLabel, value);
				}
			}
		}

		public CoordinateSystemEnum CoordinateSystem
		{
			get
			{
				return _CoordSystem;
			}
			set
			{
				_CoordSystem = value;
			}
		}

		public int MapScale
		{
			set
			{
			}
		}

		public Angle ChartAzimuth
		{
			set
			{
			}
		}

		public bool ShowVesselMode
		{
			set
			{
			}
		}

		/// <summary>
		/// Unlike the position setters, this updates the container's scale label directly.
		/// </summary>
		public ScaleState ScaleState
		{
			set
			{
				_Container.SetScale(ScaleStateLabel(value));
			}
		}

		public Orientation ChartOrientation
		{
			set
			{
			}
		}

		#endregion

		#region IVoyageInfo

		/// <summary>
		/// Joins the enabled items with '|' and drops the final separator, so with only SOG and COG
		/// enabled the line reads "SOG:x|COG:y". SOG and COG show "?" without a ground vector, and
		/// heading shows "?" without a reliable heading.
		/// </summary>
		public void UpdateVoyageInfo()
		{
			try
			{
				StringBuilder sb = new StringBuilder();

				if (_ShowRoute)
				{
					if (_IsActive) sb.Append("Active: ");
					if (_RouteName.Length > 0) sb.Append(_RouteName).Append('|');
				}

				VoyageHandler vh = SharedModuleManager.VoyageHandler;

				if (_ShowRangeBearing) sb.AppendFormat("{0}:{1}|", lblRB, _RB);

				bool reliableHeading = vh.HasReliableHeading();
				bool hasCOG = vh.HasGroundVector();

				if (_ShowSOG) sb.AppendFormat("{0}:{1}|", lblSOG, hasCOG ? _SOG : "?");
				if (_ShowCOG) sb.AppendFormat("{0}:{1}|", lblCOG, hasCOG ? _COG : "?");
				if (_ShowHeading) sb.AppendFormat("{0}:{1}|", lblHDG, reliableHeading ? _Heading : "?");
				// Picks one character of the literal by the heading source's integer value, so
				// that value must lie within the string's length.
				if (_ShowHeadingSource) sb.Append("USCR"[(int)vh.HeadingSource]).Append('|');

				// Removes one trailing separator before the underway star and view name are added.
				if (sb.Length > 0 && sb[sb.Length - 1] == '|') sb.Length -= 1;

				if (_ShowUnderway && _Underway) sb.Append("*");

				if (_ShowChartViewName)
				{
					IMapCanvas canvas = SharedModuleManager.ChartHandler.ActiveCanvas();
					if (canvas != null) sb.AppendFormat(" [{0}] ", LT.Get(canvas.SettingsID));
				}

				// This part brings its own leading '|'. It shows a user object's name, else a
				// selected route with an optional one-based point number, else the marker
				// coordinates. A route point at Index 2 gives "w3" followed by a space and the
				// route name.
				if (_ShowSelectionInfo)
				{
					sb.Append('|');
					SelectionHandler sh = SharedModuleManager.SelectionHandler;
					UserObject uo = sh.GetSelectedUserObject(false);
					if (uo != null)
					{
						sb.Append(uo.Name);
					}
					else
					{
						Guid routeID = sh.SelectedRoute;
						if (routeID == Guid.Empty)
						{
							GlobePoint pos = sh.MarkerPosition;
							if (!pos.IsZero)
							{
								sb.AppendFormat(NauticalFormatProvider.Instance, " {0:ns.Latitude} {1:ns.Longitude}", pos.LatDeg, pos.LonDeg);
							}
						}
						else
						{
							Route r = SharedModuleManager.RouteHandler.Route(routeID);
							Guid routePointID = sh.SelectedRoutePoint;
							if (routePointID != Guid.Empty)
							{
								sb.AppendFormat("w{0}", 1 + r.Index(routePointID));
							}
							sb.Append(' ').Append(r.Name);
						}
					}
				}

				_Container.SetRoute(sb.ToString());
			}
			catch (Exception ex)
			{
				// Any failure replaces the whole line with "ERROR". The exception is logged as its
				// message at Warning, in full at Info or Verbose, and not at all at Error or Off.
				_Container.SetRoute("ERROR");
				System.Diagnostics.TraceLevel traceLevel = Logging.TraceLogFilter.Default.TraceSwitch.Level;
				if (traceLevel > System.Diagnostics.TraceLevel.Error)
				{
					Logging.TraceLogFilter.Default.WriteLine(traceLevel == System.Diagnostics.TraceLevel.Warning ? ex.Message : ex.ToString());
				}
			}
		}

		public Route Route
		{
			set
			{
				// A null route leaves an empty name, which the route item then skips.
				_RouteName = value == null ? "" : value.Name;
			}
		}

		public bool Underway
		{
			set
			{
				_Underway = value;
			}
		}

		public Speed SOG
		{
			set
			{
				// Formatted when set, and shown only while the voyage handler reports a ground
				// vector.
				_SOG = string.Format(NauticalFormatProvider.Instance, "{0:ns.Speed.+u[0.0]}", value.InMetersPerSecond);
			}
		}

		public Angle COG
		{
			set
			{
				_COG = BearingString(value);
			}
		}

		public Angle Heading
		{
			set
			{
				_Heading = BearingString(value);
			}
		}

		public bool IsActive
		{
			set
			{
				_IsActive = value;
			}
		}

		/// <summary>
		/// Shared by COG and Heading so both bearings use the same format.
		/// </summary>
		private string BearingString(Angle angle)
		{
			return string.Format(NauticalFormatProvider.Instance, "{0:ns.Bearing.Var.Pos.+u[000]}", angle.InDeg);
		}

		#endregion
	}
}
