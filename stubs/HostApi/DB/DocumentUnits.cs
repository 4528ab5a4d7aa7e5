// Stand-in for the host API: a document's units, the unit each spec is shown in: stationing in metres, the
// structural specs in metric units (kN, kN·m, MPa, mm for displacements).
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        private readonly ForgeTypeId unitTypeId;

        internal FormatOptions(ForgeTypeId unitTypeId) { this.unitTypeId = unitTypeId; }

        public ForgeTypeId GetUnitTypeId() { return unitTypeId; }

        /// <summary>The step values are rounded to when shown.</summary>
        public double Accuracy { get; set; } = 0.01;

        /// <summary>The symbol shown after values: that of the unit ("symbol:" and the unit's name).</summary>
        public ForgeTypeId GetSymbolTypeId() { return new ForgeTypeId("symbol:" + unitTypeId.TypeId.Substring(unitTypeId.TypeId.IndexOf(':') + 1)); }
    }

    public class Units
    {
        private readonly ForgeTypeId stationingUnits;

        internal Units(ForgeTypeId stationingUnits) { this.stationingUnits = stationingUnits; }

        /// <summary>The format of a spec: stationing and the structural specs have one here, in metric units.</summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId)
        {
            if (specTypeId == SpecTypeId.Stationing) return new FormatOptions(stationingUnits);
            return specTypeId != null && metricUnits.TryGetValue(specTypeId.TypeId, out var unit) ? new FormatOptions(unit) : null;
        }

        private static readonly System.Collections.Generic.Dictionary<string, ForgeTypeId> metricUnits = new System.Collections.Generic.Dictionary<string, ForgeTypeId>
        {
            { SpecTypeId.Length.TypeId, UnitTypeId.Meters },
            { SpecTypeId.Displacement.TypeId, UnitTypeId.Millimeters },
            { SpecTypeId.Rotation.TypeId, UnitTypeId.Radians },
            { SpecTypeId.Angle.TypeId, UnitTypeId.Degrees },
            { SpecTypeId.Force.TypeId, UnitTypeId.Kilonewtons },
            { SpecTypeId.LinearForce.TypeId, UnitTypeId.KilonewtonsPerMeter },
            { SpecTypeId.Moment.TypeId, UnitTypeId.KilonewtonMeters },
            { SpecTypeId.LinearMoment.TypeId, UnitTypeId.KilonewtonMetersPerMeter },
            { SpecTypeId.Stress.TypeId, UnitTypeId.Megapascals },
            { SpecTypeId.AreaForce.TypeId, UnitTypeId.KilonewtonsPerSquareMeter },
            { SpecTypeId.Area.TypeId, UnitTypeId.SquareMeters },
            { SpecTypeId.ReinforcementArea.TypeId, UnitTypeId.SquareCentimeters },
            { SpecTypeId.ReinforcementAreaPerUnitLength.TypeId, UnitTypeId.SquareCentimetersPerMeter },
            { SpecTypeId.Volume.TypeId, UnitTypeId.CubicMeters },
            { SpecTypeId.Currency.TypeId, UnitTypeId.Currency },
        };
    }

    public static class LabelUtils
    {
        /// <summary>The label of a unit symbol: the unit's name.</summary>
        public static string GetLabelForSymbol(ForgeTypeId symbolTypeId) { return symbolTypeId.TypeId.Substring(symbolTypeId.TypeId.IndexOf(':') + 1).Split('-')[0]; }
    }

    public partial class Document
    {
        /// <summary>The document's units are metric.</summary>
        public DisplayUnit DisplayUnitSystem => DisplayUnit.METRIC;

        public Units GetUnits() { return new Units(UnitTypeId.StationingMeters); }
    }
}
