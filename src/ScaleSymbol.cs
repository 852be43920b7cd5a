/*
 * Draws a distance scale bar with a text label near the top left of the chart while the map scale
 * is below 5,000,000. Draw measures the ground distance covered by 100 pixels, picks small or
 * large display units from the unit settings and a threshold table, and rounds the distance down
 * to its leading digit. It then shrinks the bar by the same ratio, so the drawn length matches the
 * rounded label. All geometry is shared static data built around the bar's left end at the origin.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Common;

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Summary description for ScaleSymbol.
	/// </summary>
	public class ScaleSymbol : IShape
	{
		ChartCanvas _Canvas;
		const int Length = 100;

		public ScaleSymbol( Torrimex.Obdatra.UICanvas.Canvas canvas )
		{
			_Canvas = (ChartCanvas) canvas;
			// The points are static fields that are already initialized here, so this gives the
			// bar bounds with a 2 pixel margin: (-2, -2, 104, 4).
			_Rect = new Rectangle( _P0.X - 2, _P0.Y - 2, _P1.X - _P0.X + 4, _P1.Y - _P0.Y + 4 );
		}

		private static Rectangle _Rect;
		private static Point _P0 = new Point( 0, 0 );
		private static Point _P1 = new Point( Length, 0 );
		private static Point _P0a = new Point( 0, 5 );
		private static Point _P1a = new Point( Length, 5 );
		/// <summary>
		/// Left tick, baseline, right tick. The ticks sit at y = 5 and point upward once Draw flips
		/// the y axis.
		/// </summary>
		private static Point[] _Lines = new Point[] { _P0a, _P0, _P1, _P1a };
		private static Font _Font = new Font( "Trebuchet MS", 10.0f );

		/// <summary>
		/// Each entry is one large unit in the small unit, truncated, as the switch limit between
		/// them. For example 1852 / 0.3048 gives 6076.1, so the limit is 6076 feet per nautical
		/// mile. Rows and columns are indexed by the enum values minus one.
		/// </summary>
		private static int[,] _Boundary = 
		{ 
			{ 2025, 6076, 1851 },	// nautical miles
			{ 1759, 5279, 1608 },	// miles
			{ 1093, 3280, 999 }		// km
		};

		private static string[] _SuffixSm = { "yd", "ft", "mtr" };
		private static string[] _SuffixLg = { "nm", "mi", "km" };

		/// <summary>
		/// returns a scale widget that just shows distance
		/// e.g., 2 nm  [+-]     but doesnt show the [+-]
		/// it adjusts the number of digits in the text based on what size its showing
		/// 
		/// at 1 nm/60 pixels: [=          ]  (100 pixels)
		/// 
		/// </summary>
		public void Draw( IGlobeContext g )
		{
			NauticalFormatProvider nautical = NauticalFormatProvider.Instance;
			double mapScale = _Canvas.MapScale;
			
			if( mapScale < 5000000 )
			{
				IGraphicsSettings	save	= g.Save();
				Graphics			graphics= g.Graphics;
				GraphicsState		state	= graphics.Save();
				try
				{
					DistanceUnitsSmall	smallUnits;
					DistanceUnitsLarge	largeUnits;
					// Display unit names that are not recognised fall back to feet and nautical
					// miles.
					switch( nautical.GetUnitInfo( "DistanceSmall" ).CurrentDisplayUnit )
					{
						case "Yards":	smallUnits = DistanceUnitsSmall.Yards; break;
						case "Meters":	smallUnits = DistanceUnitsSmall.Meters; break;
						default:		smallUnits = DistanceUnitsSmall.Feet; break;
					}
					switch( nautical.GetUnitInfo( "DistanceLarge" ).CurrentDisplayUnit )
					{
						case "Miles":	largeUnits = DistanceUnitsLarge.Miles; break;
						case "Kilometers":	largeUnits = DistanceUnitsLarge.Kms; break;
						default:		largeUnits = DistanceUnitsLarge.NauticalMiles; break;
					}

					// select appropriate units for display
					int				boundary= _Boundary[ (int) largeUnits - 1, (int) smallUnits - 1 ];
					// Distance in metres covered by the 100 pixel bar. For example, a Resolution
					// of 0.01 gives 10000 m.
					double			dist	= Length / _Canvas.Resolution;
					double			wholeDist = dist;

					// convert from metres to required units
					if( smallUnits == DistanceUnitsSmall.Feet )
						wholeDist /= 0.3048;
					else if( smallUnits == DistanceUnitsSmall.Yards )
						wholeDist /= 0.9144;

					// With feet, 10000 m is 32808 ft, which is above 6076, so the label switches
					// to the large unit: 10000 / 1852 = 5.4 nm.
					bool			large	= wholeDist > boundary;
					if( large )	
					{
						// select appropriate units for display
						if( largeUnits == DistanceUnitsLarge.Miles )
							wholeDist = dist / 1609.344;
						else if( largeUnits == DistanceUnitsLarge.NauticalMiles )
							wholeDist = dist / 1852.0;
						else
							wholeDist = dist / 1000.0;
					}

					// round decimal to nearest 10
					double			pow		= Math.Pow( 10, Math.Floor( Math.Log10( wholeDist ) ) );
					double			rounded	= pow * Math.Floor( wholeDist / pow );
					double			xscale	= rounded / wholeDist;
					int				display	= Convert.ToInt32(rounded);

					// build display string
					string			text	= display.ToString() + ' ' + (large ? _SuffixLg[ (int) largeUnits - 1 ] : _SuffixSm[ (int) smallUnits - 1 ]);
					SizeF			size	= graphics.MeasureString( text, _Font );

					int				tx		= _P0.X;
					int				ty		= _P0.Y - (int) size.Height;
					Pen				pen		= g.GetSharedPen( Colors.ChartWidget );
					Brush			brush	= g.GetSharedBrush( Colors.ChartWidget );
					Brush			clear	= g.GetSharedBrush( Colors.ChartWidgetClear );

					// Moves the origin to (70, 17). The label sits just above the baseline, and
					// the translation keeps it on screen.
					graphics.TranslateTransform( 70, 17 );

					// write text	
					graphics.FillRectangle( clear, tx, ty, size.Width, size.Height );
			
					graphics.DrawString( text, _Font, brush, tx, ty );
		
					// draw indicator
					graphics.ScaleTransform( (float) xscale, -1 );
					graphics.FillRectangle( clear, _Rect );
					graphics.DrawLines( pen, _Lines );
			
				}
				finally
				{
					// Restoring in finally keeps this widget's transforms from carrying over to
					// shapes drawn after it, even when drawing throws.
					graphics.Restore( state );
					g.Restore( save );
				}
			}
		}

		/// <summary>
		/// Always returns false, so no point on the chart ever hits the scale symbol.
		/// </summary>
		public bool Contains( IGlobeContext g, GlobePoint p )
		{
			return false;
		}

		public string Label
		{
			// The label is always empty, and values assigned to it are discarded.
			get { return ""; }
			set { ; }
		}
		#region IShape Members

		public void Move(GlobePoint pos)
		{
		}

		public void OnRemove()
		{
		}

		#endregion
	}
}
