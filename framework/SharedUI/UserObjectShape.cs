/*
 * Draws a waypoint from its own stored position. Its icon, colour, flags, name, readings and
 * warning zones are read from the user object handler on every draw. Only the position is held
 * locally, so only the position changes while the waypoint is dragged. A hit is anywhere within a
 * square reaching half the icon size from the point. When the handler no longer holds the user
 * object, Draw draws nothing, but the shape can still be hit.
 */
using System;
using System.Drawing;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// A waypoint: its icon in its colour, with its name and, below it, its depth and temperature when its flags ask.
    /// Between BeginEdit and EndEdit it is dragged locally; the caller saves the new position.
    /// </summary>
    public class UserObjectShape : ShapeBase, IPosition
    {
        /// <summary>
        /// Icons are centred on the point, and both the hit box and the text offsets reach this
        /// many pixels from it.
        /// </summary>
        private const int Half = ChartIcons.Size / 2;

        private readonly Guid _ID;
        /// <summary>
        /// Copied at construction and changed only by Move, so during a drag it can differ from the
        /// cached user object's position.
        /// </summary>
        private GlobePoint _Position;
        private bool _Editing;

        public UserObjectShape(UserObject userObject)
        {
            _ID = userObject.ID;
            _Position = userObject.Position;
        }

        public Guid ID
        {
            get { return _ID; }
        }

        public GlobePoint Position
        {
            get { return _Position; }
        }

        public void BeginEdit()
        {
            _Editing = true;
        }

        public void EndEdit()
        {
            _Editing = false;
        }

        /// <summary>
        /// The cached user object (null when the handler does not hold it).
        /// </summary>
        public UserObject GetUserObject()
        {
            return SharedModuleManager.UserObjectHandler.UserObject(ID);
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            // The hit box is the same size as the drawn icon.
            return ShapeGeometry.Near(g.ToDev(Position), g.ToDev(pos), Half);
        }

        public override void Draw(IGlobeContext g)
        {
            UserObject uo = GetUserObject();
            if (uo == null)
            {
                return;
            }
            UserObjectResources resources = UserObjectResources.Instance();
            Point p = g.ToDev(Position);
            // The zones are drawn first, so the icon and text paint over them. The context's pen
            // is set and its brush cleared because the zones draw through g, outlined and
            // unfilled.
            if (uo.WarningZones != null)
            {
                g.Pen = resources.GetSharedPen(UOColorEnum.WarningZone);
                g.Brush = null;
                uo.WarningZones.Draw(g);
            }
            g.Graphics.DrawImage(ChartIcons.Instance.Get(uo.ImageID, resources.GetColor(uo.ColorID)), p.X - Half, p.Y - Half);
            // A waypoint being edited is framed as if it were selected.
            if (_Editing || SharedModuleManager.SelectionHandler.SelectedWaypoint == ID)
            {
                // The frame lies 2 pixels outside the icon on each side, so it is 4 pixels wider
                // and taller than the icon.
                g.Graphics.DrawRectangle(resources.GetSharedPen(UOColorEnum.Selected), p.X - Half - 2, p.Y - Half - 2, 2 * Half + 4, 2 * Half + 4);
            }
            if (uo.OneOf(UserObjectFlags.ShowName))
            {
                g.Graphics.DrawString(uo.Name, Palette.GetFont(Font.Label), resources.TextBrush, p.X + Half + 2, p.Y - Half);
            }
            // Depth comes first, with two trailing spaces as a separator, then temperature. A
            // cleared flag or an unknown value leaves its part out, and if both are left out, no
            // second line is drawn.
            string readings = string.Empty;
            if (uo.OneOf(UserObjectFlags.ShowDepth) && !uo.Depth.IsUnknown())
            {
                readings = string.Format(NauticalFormatProvider.Instance, "{0:ns.Depth.+u[0.0]}  ", uo.Depth.InMeters);
            }
            if (uo.OneOf(UserObjectFlags.ShowTemperature) && !uo.WaterTemperature.IsUnknown())
            {
                readings += string.Format(NauticalFormatProvider.Instance, "{0:ns.Temperature.+u[0]}", uo.WaterTemperature.InCelsius);
            }
            if (readings.Length > 0)
            {
                System.Drawing.Font font = Palette.GetFont(Font.Label);
                // The readings line starts one font height below the top of the name line, whether
                // or not the name is shown.
                g.Graphics.DrawString(readings, font, resources.TextBrush, p.X + Half + 2, p.Y - Half + font.Height);
            }
        }

        public override void Move(GlobePoint pos)
        {
            // Only the local position changes; nothing is sent to the handler here.
            _Position = pos;
        }
    }
}
