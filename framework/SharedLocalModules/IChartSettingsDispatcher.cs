using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public interface IChartSettingsDispatcher : global::Torrimex.Obdatra.SharedLocalModules.IChartSettings
    {
        bool Enabled { get; set; }
    }
}
