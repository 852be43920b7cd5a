using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public interface IMapCanvas
    {
        string SettingsID { get; }
    }
}
