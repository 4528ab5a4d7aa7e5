using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Helpers on the building model: the language folders of the steel host's data, the elements of a class, and
  /// whether a framing instance is a beam or a column.
  /// </summary>
  internal static class ExtensionMethods
  {
    /// The steel host's data folder of each host language (its three-letter language code).
    internal static readonly Dictionary<LanguageType, string> SupportedLanguages = new Dictionary<LanguageType, string>
    {
      { LanguageType.English_USA, "ENU" },
      { LanguageType.English_GB, "ENG" },
      { LanguageType.German, "DEU" },
      { LanguageType.Spanish, "ESP" },
      { LanguageType.French, "FRA" },
      { LanguageType.Italian, "ITA" },
      { LanguageType.Chinese_Simplified, "CHS" },
      { LanguageType.Chinese_Traditional, "CHT" },
      { LanguageType.Japanese, "JPN" },
      { LanguageType.Korean, "KOR" },
      { LanguageType.Russian, "RUS" },
      { LanguageType.Czech, "CSY" },
      { LanguageType.Polish, "PLK" },
      { LanguageType.Brazilian_Portuguese, "PTB" },
      { LanguageType.Dutch, "NLD" },
      { LanguageType.Hungarian, "HUN" },
    };

    internal static IEnumerable<T> GetElementsFromModel<T>(Document doc) where T : Element
    {
      return new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>();
    }

    internal static bool IsBeam(this FamilyInstance instance)
    {
      return StructuralType.Beam == instance.StructuralType;
    }

    internal static bool IsColumn(this FamilyInstance instance)
    {
      return StructuralType.Column == instance.StructuralType;
    }
  }
}
