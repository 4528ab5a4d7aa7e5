// Stand-in for the steel connections' family mapping library (ASRvtFamilyMapping): which host family and type a
// steel member maps to. A member's family is named by its profile's section type (columns add "-Column"), its type
// by the section's name; its category is structural framing (beams) or structural columns.
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnections.ASRvtFamilyMapping
{
    public enum SyncObjectType
    {
        StructuralFraming_Beam,
        StructuralFraming_Column
    }

    /// <summary>What the family of a steel member is made from.</summary>
    public class FamilyDescriptor
    {
        public string ProfSectionType { get; set; }
        public string ProfSectionName { get; set; }
        public string ProfSectionShape { get; set; }
        public SyncObjectType ObjectType { get; set; }
        public bool IsConcrete { get; set; }
        public string Handle { get; set; }
    }

    public class FamilyMappingUtils
    {
        public string GetDefaultFamilyFileName(FamilyDescriptor familyDesc)
        {
            return familyDesc.ProfSectionType + (familyDesc.ObjectType == SyncObjectType.StructuralFraming_Column ? "-Column" : "") + ".rfa";
        }

        /// <summary>The family template a new family of the kind is made from (metric or imperial, as the document shows).</summary>
        public string GetDefaultFamilyTemplateName(Document doc, SyncObjectType objectType)
        {
            string name = objectType == SyncObjectType.StructuralFraming_Column ? "Structural Column.rft" : "Structural Framing - Beams and Braces.rft";
            return doc.DisplayUnitSystem == DisplayUnit.METRIC ? "Metric " + name : name;
        }

        public BuiltInCategory GetCategory(SyncObjectType objectType)
        {
            return objectType == SyncObjectType.StructuralFraming_Column ? BuiltInCategory.OST_StructuralColumns : BuiltInCategory.OST_StructuralFraming;
        }

        /// <summary>The type of the name in the document's family of the name; null when there is none.</summary>
        public FamilySymbol GetSymbol(Document doc, string familyName, string symbolName)
        {
            return GetSymbols(doc, familyName).FirstOrDefault(s => s.Name == symbolName);
        }

        /// <summary>The first type of the document's family of the name; null when there is none.</summary>
        public FamilySymbol GetDefaultSymbol(Document doc, string familyName)
        {
            return GetSymbols(doc, familyName).FirstOrDefault();
        }

        private static System.Collections.Generic.IEnumerable<FamilySymbol> GetSymbols(Document doc, string familyName)
        {
            Family family = new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>().FirstOrDefault(f => f.Name == familyName);
            if (family == null)
                return Enumerable.Empty<FamilySymbol>();
            return family.GetFamilySymbolIds().Select(id => doc.GetElement(id)).OfType<FamilySymbol>().OrderBy(s => s.Id.IntegerValue);
        }
    }
}
