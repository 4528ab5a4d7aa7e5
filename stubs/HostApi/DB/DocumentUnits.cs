// Stand-in for the host API: a document's units, the unit each spec is shown in: stationing in metres.
namespace Autodesk.Revit.DB
{
    public class FormatOptions
    {
        private readonly ForgeTypeId unitTypeId;

        internal FormatOptions(ForgeTypeId unitTypeId) { this.unitTypeId = unitTypeId; }

        public ForgeTypeId GetUnitTypeId() { return unitTypeId; }
    }

    public class Units
    {
        private readonly ForgeTypeId stationingUnits;

        internal Units(ForgeTypeId stationingUnits) { this.stationingUnits = stationingUnits; }

        /// <summary>The format of a spec; only stationing has one here.</summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) { return specTypeId == SpecTypeId.Stationing ? new FormatOptions(stationingUnits) : null; }
    }

    public partial class Document
    {
        public Units GetUnits() { return new Units(UnitTypeId.StationingMeters); }
    }
}
