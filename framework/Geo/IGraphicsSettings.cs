using System;

namespace Torrimex.Obdatra.Geo
{
    public interface IGraphicsSettings
    {
    }
}
