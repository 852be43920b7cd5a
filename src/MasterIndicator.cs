using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.ServerStatusTracking;

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Displays a master indicator at the bottom left of the chart.
	/// </summary>
	public class MasterIndicator: IShape
	{
		Torrimex.Obdatra.UICanvas.Canvas _Canvas;

		public MasterIndicator( Canvas canvas )
		{
			_Canvas = canvas;
		}

		public void Draw(IGlobeContext g)
		{
			// Master state is read on every draw, so a change shows at the next redraw. Otherwise
			// nothing is drawn.
			if( NodeConfigHelper.Instance.IsMaster )
			{
				// A 2x2 pixel square at (5,5).
				g.Graphics.FillRectangle( g.GetSharedBrush( Colors.MasterServerIndicator ), new System.Drawing.Rectangle( 5 , 5 , 2 , 2 ) );
			}
		}

		public bool Contains( IGlobeContext g, GlobePoint pos )
		{
			// Always false, so the indicator never matches a hit test.
			return false;
		}

		public string Label
		{
			get
			{
				return string.Empty;
			}
			set {} //This Property not supported for Master Indicator
		}

		public void Move( GlobePoint pos )
		{
		}

		public void OnRemove()
		{
		}
	}
}
