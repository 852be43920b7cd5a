/*
 * Declares two target kinds and a callback type that receives a radius as a Distance.
 */
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Applications.Chart
{
	public enum TargetTypeEnum { Normal, Storm };
	public delegate void RadiusDisplay(Distance radius);
}
