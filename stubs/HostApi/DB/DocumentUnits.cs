// Stand-in for the host API: a document's units, the unit each spec is shown in: stationing in metres.
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        private readonly ForgeTypeId unitTypeId;

        internal FormatOptions(ForgeTypeId unitTypeId) { this.unitTypeId = unitTypeId; }

        public ForgeTypeId GetUnitTypeId() { return unitTypeId; }

        /// <summary>The symbol shown after values: that of the unit ("symbol:" and the unit's name).</summary>
        public ForgeTypeId GetSymbolTypeId() { return new ForgeTypeId("symbol:" + unitTypeId.TypeId.Substring(unitTypeId.TypeId.IndexOf(':') + 1)); }
    }

    public class Units
    {
        private readonly ForgeTypeId stationingUnits;

        internal Units(ForgeTypeId stationingUnits) { this.stationingUnits = stationingUnits; }

        /// <summary>The format of a spec; only stationing has one here.</summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) { return specTypeId == SpecTypeId.Stationing ? new FormatOptions(stationingUnits) : null; }
    }

    public static class LabelUtils
    {
        /// <summary>The label of a unit symbol: the unit's name.</summary>
        public static string GetLabelForSymbol(ForgeTypeId symbolTypeId) { return symbolTypeId.TypeId.Substring(symbolTypeId.TypeId.IndexOf(':') + 1).Split('-')[0]; }
    }

    public partial class Document
    {
        public Units GetUnits() { return new Units(UnitTypeId.StationingMeters); }
    }
}
