using System;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.Geo
{
    public interface IPosition
    {
        GlobePoint Position { get; }
    }
}
