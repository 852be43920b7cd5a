/*
 * Draws the guard zone as a kite-dart ahead of the vessel; otherwise it is a passive shape that
 * never contains a point, has no label, and ignores moves and removal. It draws only when the
 * canvas GuardZone flag is set and the voyage has a reliable heading or ground vector, depending
 * on GuardZoneOnHeading.
 */
#region Using Directives

using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Applications.AbstractChart;

#endregion

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Zone of danger. This KiteDart shows the area of which you want to be safe. 
	/// </summary>
	public class GuardZoneSymbol : IShape
	{
		ChartCanvas _Canvas;
		KiteDart _Zone;

		// Constructors:
		public GuardZoneSymbol(ChartCanvas canvas)
		{
			this._Canvas = canvas;
		}

		// IShape implementation:
		public bool Contains(IGlobeContext g, GlobePoint pos)
		{
			return false;
		}

		public string Label
		{
			get 
			{
				return null;
			}
			set
			{
			}
		}

		public  void Move(GlobePoint pos)
		{
		}

		public void OnRemove()
		{
		}

		public void Draw(IGlobeContext g)
		{
			if (!_Canvas.GuardZone) return;

			// The graphics settings are restored in finally, so the pen and brush set here do not
			// carry over to later shapes.
			IGraphicsSettings s = g.Save();

			try
			{
				VoyageHandler voyage = SharedModuleManager.VoyageHandler;
				bool shouldDraw = _Canvas.GuardZoneOnHeading ? 
					voyage.HasReliableHeading() : voyage.HasReliableGroundVector();
				if (shouldDraw)
				{
					g.Pen = g.GetSharedPen(GeoDisplayAssets.KiteGuardZone);
					g.Brush = null;
					
					Vector boatVector = _Canvas.GuardZoneOnHeading ? voyage.Water : voyage.Ground;
					// The dart's length is the look-ahead time multiplied by the speed along the
					// chosen vector, so it reaches as far as the boat would travel in that time.
					Distance len = SharedModuleManager.NavSettingsHandler.LookAheadTime * boatVector.Speed;
					_Zone = new KiteDart(voyage.Position, boatVector.Course, len);
					_Zone.HalfWidth = SharedModuleManager.NavSettingsHandler.GuardZoneHalfAngle;
					_Zone.Draw(g);
				}
			}
			finally
			{
				g.Restore(s);
			}
		}


	}
}
