/*
 * Turns an Advance Steel beam's profile into a Revit family type (FamilySymbol) in the given
 * document. GetOrCreateSymbol builds a FamilyDescriptor from the beam and passes it to Create.
 * Create finds a family file under the folder from GetLibraryPath and returns an existing type
 * with the section name if there is one. Otherwise it duplicates the family's default type and
 * writes the profile's dimensions through the Create method for that shape. Shapes that
 * IsPSDynamic accepts get a new family instead, extruded from the profile outline, saved to a
 * temporary .rfa file, loaded and then deleted. Each newly made type then gets its section
 * properties from SetParameters, and SteelModelSyncState.Instance(doc).MappingUtils supplies the
 * family names, templates, types and categories used throughout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.AdvanceSteel.ASSettings;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.SteelConnections.ASRvtFamilyMapping;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnectionsDB.Utils;
namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Stateless helper. Each call reads the document, the settings data path and the profile afresh,
  /// so nothing is cached between beams. The entry point is GetOrCreateSymbol, and the Is*
  /// predicates are also visible inside the assembly for classifying profile kinds.
  /// </summary>
  internal static class SymbolsManager
  {
    /// <summary>
    /// Returns null when the document or beam is null, or when no type could be found or built. A
    /// non-null result is either a type that already existed in the document or one this call just
    /// added. The profile passed on is read from the beam again rather than taken from the
    /// descriptor, so Create always switches on the beam's own profile type.
    /// </summary>
    internal static ElementType GetOrCreateSymbol(Document doc, Beam beam)
    {
      if (doc == null || beam == null)
        return null;

      ElementType result = null;
      // The descriptor carries the family/type naming (ProfSectionType, ProfSectionName), the
      // object type (beam or column) and the concrete flag. Create uses it to pick the family
      // file, the category and the new type's name.
      FamilyDescriptor familyDesc = BuildFamilyDescriptor(beam);

      result = SymbolsManager.Create(doc, familyDesc, beam.GetProfType());

      return result;
    }

    /// <summary>
    /// Builds the folder that holds the family files and templates. It starts from the machine
    /// "DataPath" setting and adds the language folder for Revit's UI language, or the US English
    /// folder when that language has no entry. If the combined folder does not exist on disk, it
    /// falls back to the US English folder under the data path. "Family Templates" is then
    /// appended, plus an Imperial or Metric subfolder chosen by the document's display units when
    /// the folder in use is the US English one.
    /// </summary>
    private static string GetLibraryPath(Document doc)
    {
      string englishFolder = string.Empty;
      if (ExtensionMethods.SupportedLanguages.ContainsKey(doc.Application.Language))
        englishFolder = ExtensionMethods.SupportedLanguages[doc.Application.Language];
      else
        englishFolder = ExtensionMethods.SupportedLanguages[LanguageType.English_USA];

      // A missing setting yields the empty default, so the path is then built relative to the
      // current directory.
      string dataPath = ASSettingsHandler.Instance.GetValue(ASSettingsUtils.ASSettingsPath_MachineEnvironment, "DataPath", "").ToString();
      string path = dataPath;
      // Skips appending the language folder when the data path already ends with it, so the folder
      // name is not doubled.
      if (!dataPath.EndsWith(englishFolder))
        path = Path.Combine(dataPath, englishFolder);

      // Only existence is checked, not contents. A language folder that exists but lacks the
      // family files is still used, and later File.Exists checks on the files fail quietly.
      if (!Directory.Exists(path))
      {
        englishFolder = ExtensionMethods.SupportedLanguages[LanguageType.English_USA];
        path = Path.Combine(dataPath, englishFolder);
      }

      // If GetLibraryPath has fallen back to the US English folder, englishFolder names US
      // English too, so the Imperial and Metric split below applies.
      path = Path.Combine(path, "Family Templates");
      if (englishFolder == ExtensionMethods.SupportedLanguages[LanguageType.English_USA])
      {
        // Only the US English tree is split by unit system. Any other language folder is used
        // directly under "Family Templates".
        if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
          path = Path.Combine(path, "English Imperial");
        else
          path = Path.Combine(path, "English Metric");
      }

      return path;
    }

    /// <summary>
    /// Resolves or builds the type in a fixed order. First it looks for an existing type named
    /// ProfSectionName in the family. Failing that, it gets the family's default type, loading the
    /// family file if needed, and then dispatches on the profile kind. A type found in the first
    /// step is returned as is, with no parameters rewritten. Only types created here go through
    /// SetParameters.
    /// </summary>
    private static FamilySymbol Create(Document doc, FamilyDescriptor familyDesc, ProfileType profType)
    {
      if (doc == null || familyDesc == null || profType == null)
        return null;

      FamilySymbol symbol = null;
      string libPath = GetLibraryPath(doc);
      // The file name comes from the descriptor via MappingUtils and is appended with a literal
      // backslash. For example, a library path of X and a file name of F.rfa gives X\F.rfa, and
      // familyName below is then F.
      string familyPath = libPath + "\\" + SteelModelSyncState.Instance(doc).MappingUtils.GetDefaultFamilyFileName(familyDesc);
      string familyName = Path.GetFileNameWithoutExtension(familyPath); 
      FamilySymbol defSymbol = null;
      // Looked up by family name and type name, so a second beam with the same section reuses the
      // first beam's type instead of duplicating again.
      symbol = SteelModelSyncState.Instance(doc).MappingUtils.GetSymbol(doc, familyName, familyDesc.ProfSectionName);
      if (symbol != null)
        return symbol;

      defSymbol = SteelModelSyncState.Instance(doc).MappingUtils.GetDefaultSymbol(doc, familyName);
      if (defSymbol == null)
      {
        // The family is loaded only when no default type is found. The first FamilySymbol among
        // the returned ids becomes the template for duplication. This load also happens for
        // concrete and dynamic profiles before the dispatch below, even though the dynamic path
        // does not use defSymbol.
        List<ElementId> ids = LoadEntireFamily(doc, familyPath, familyName, SteelModelSyncState.Instance(doc).MappingUtils.GetCategory(familyDesc.ObjectType));
        if (ids.Count > 0)
        {
          foreach (ElementId id in ids)
          {
            Element elem = doc.GetElement(id);
            // GetElement can return null for an id that no longer resolves. Such ids and
            // non-symbol elements are skipped rather than ending the search.
            if (elem != null)
            {
              if (elem is FamilySymbol)
              {
                defSymbol = elem as FamilySymbol;
                break;
              }
            }
          }
        }
      }

      // Concrete profiles are tested first, so a type that is both concrete and dynamic takes the
      // CreateR path. CreateR only produces a symbol when the profile object is a ProfileTypeR;
      // for any other class it returns null, and SetParameters is then skipped.
      if (IsConcreteProfile(profType.Type))
      {
        symbol = SymbolsManager.CreateR(doc, defSymbol, familyDesc.ProfSectionName, profType);
      }
      else if (SymbolsManager.IsPSDynamic(profType.Type))
      {
        // The dynamic path ignores defSymbol and builds a new family from the profile outline.
        // ProfSectionType names the temporary file and ProfSectionName names the type.
        symbol = SymbolsManager.CreateDynamic(doc, familyDesc.ProfSectionType, familyDesc.ProfSectionName, profType, familyDesc.ObjectType);
      }
      else
      {
        // Each case duplicates defSymbol and writes the shape's dimensions. Any shape not listed,
        // or a null defSymbol, leaves symbol null, so the method returns null without touching
        // parameters.
        switch (profType.Type)
        {
          case ProfileType.eProfType.C:
            symbol = SymbolsManager.CreateC(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.CEx:
            symbol = SymbolsManager.CreateCEx(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.F:
            symbol = SymbolsManager.CreateF(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.H:
            symbol = SymbolsManager.CreateH(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.I:
            symbol = SymbolsManager.CreateI(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.IAsym:
            symbol = SymbolsManager.CreateIAsym(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.LA:
            symbol = SymbolsManager.CreateLA(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.LZ:
            symbol = SymbolsManager.CreateLZ(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.R:
            symbol = SymbolsManager.CreateR(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.S:
            symbol = SymbolsManager.CreateS(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.T:
            symbol = SymbolsManager.CreateT(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.U:
            symbol = SymbolsManager.CreateU(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
          case ProfileType.eProfType.W:
            symbol = SymbolsManager.CreateW(doc, defSymbol, familyDesc.ProfSectionName, profType);
            break;
        }
      }

      // Section properties are written after the shape-specific dimensions, so a dynamic symbol
      // also gets them on top of the "Is Unfolded" and "Thickness" values set in CreateDynamic.
      if (symbol != null)
        SymbolsManager.SetParameters(symbol, profType);

      return symbol;
    }

    /// <summary>
    /// Shared pattern for every Create&lt;shape&gt; method. It returns null unless all inputs are
    /// set and the profile casts to the matching ProfileType subclass. It then duplicates the
    /// default type under the section name and writes each dimension into a built-in section
    /// parameter. Lengths go through GeometryConversion.ScaleToFeet, because Revit stores lengths
    /// internally in feet.
    /// </summary>
    private static FamilySymbol CreateI(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeI profType = profileType as ProfileTypeI;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        // Duplicate adds a new type to the document with the given name. Every parameter written
        // below lands on this copy, so the default type stays unchanged.
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        // get_Parameter returns null when the family lacks this built-in parameter. Whatever
        // ParameterUtils.SetParameterValue does with a null parameter decides whether the
        // remaining writes still run.
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tw);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tw));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_r);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R2));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_w1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.W1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_w2);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.W2));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_w3);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.W3));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_ANGLE);
        // The angle is converted from degrees to Revit's internal angle unit, radians. For
        // example, an H3 of 90 becomes about 1.5708.
        ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(profType.H3, UnitTypeId.Degrees));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }

      return symbol;
    }

    /// <summary>
    /// Asymmetric I-section: separate width and flange thickness per flange (B1/Tf1, B2/Tf2) plus
    /// the web values and E. It sets no radii or angle.
    /// </summary>
    private static FamilySymbol CreateIAsym(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeIAsym profType = profileType as ProfileTypeIAsym;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tw);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tw));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B2);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B2));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tf1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tf2);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf2));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_E);
        // E goes into the symmetric-section E parameter, the same slot that CreateC, CreateCEx and
        // CreateU use for their E.
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.E));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }

      return symbol;
    }

    /// <summary>
    /// Channel-type section with flange and web thicknesses, two radii, w1, E and a flange angle,
    /// following the same duplicate-then-write pattern.
    /// </summary>
    private static FamilySymbol CreateU(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeU profType = profileType as ProfileTypeU;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tw);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tw));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_r);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R2));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_w1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.W1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_E);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.E));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_ANGLE);
        // The flange angle H3 is given in degrees and stored in radians. For example, 5 degrees is
        // stored as about 0.0873.
        ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(profType.H3, UnitTypeId.Degrees));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_W);
        // This width parameter gets a fixed number that is not derived from the profile, so every
        // type made here carries the same value.
        ParameterUtils.SetParameterValue(param, 0.11083333333);
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }

      return symbol;
    }

    /// <summary>
    /// Cold-formed C section. Its single thickness Tf is written to the Ttf parameter rather than
    /// Tf, and it writes the lip height H1, one radius R and E.
    /// </summary>
    private static FamilySymbol CreateC(
      Document doc,
      FamilySymbol defaultSymbol,
      string name,
      ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeC profType = profileType as ProfileTypeC;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        // The new type's name is the section name from the descriptor. Create has already
        // confirmed that no type with that name exists in this family.
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Ttf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_E);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.E));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// Extended C section: the same parameters as CreateC plus the lip width B1. R here is taken
    /// from R1 rather than R.
    /// </summary>
    private static FamilySymbol CreateCEx(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeCEx profType = profileType as ProfileTypeCEx;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Ttf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_E);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.E));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// Flat bar: only width B and height H are written, and every other parameter keeps the default
    /// type's value.
    /// </summary>
    private static FamilySymbol CreateF(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeF profType = profileType as ProfileTypeF;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// H-type section writing B, H, s and two radii. The profile's R1 goes to the lowercase r
    /// parameter and R2 to uppercase R, which is the reverse of CreateI, CreateU and CreateW.
    /// </summary>
    private static FamilySymbol CreateH(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeH profType = profileType as ProfileTypeH;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_s);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.S));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_r);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R2));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// W-type section with three radii, three w gauge values and two eccentricities. Ey goes to the
    /// symmetric-section E parameter and Ez to the plain section E parameter.
    /// </summary>
    private static FamilySymbol CreateW(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeW profType = profileType as ProfileTypeW;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tw);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tw));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_r);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R2));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R3));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_w1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.W1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_w2);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.W2));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_w3);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.W3));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_E);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Ey));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_E);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Ez));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// Angle section. Like CreateC, it writes the thickness Tf to Ttf. The two centroid offsets go
    /// in as Ex to E and Ey to E1.
    /// </summary>
    private static FamilySymbol CreateLA(
      Document doc,
      FamilySymbol defaultSymbol,
      string name,
      ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeLA profType = profileType as ProfileTypeLA;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Ttf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_E);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Ex));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_E1);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Ey));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// Z-type section described by two flange widths. The family's total width is derived as Bf1 +
    /// Bf2 - Tf, so Bf1 = 60, Bf2 = 50 and Tf = 5 give B = 105 before scaling to feet.
    /// </summary>
    private static FamilySymbol CreateLZ(
      Document doc,
      FamilySymbol defaultSymbol,
      string name,
      ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeLZ profType = profileType as ProfileTypeLZ;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Bf1 + profType.Bf2 - profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Bf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Bf2));
        // The top-flange value is the sum Dy + Tf. For example, Dy = 10 and Tf = 5 give 15 before
        // scaling.
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Bftop);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Dy + profType.Tf));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// T section. The angle H3 is converted from degrees like in CreateI, and the web and flange
    /// values follow the same scaling.
    /// </summary>
    private static FamilySymbol CreateT(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeT profType = profileType as ProfileTypeT;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_B);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.B));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tw);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tw));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_R);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R1));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_ANGLE);
        ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(profType.H3, UnitTypeId.Degrees));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Tf);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.Tf));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_r);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.R2));
        // E is written only when it differs from zero under HelperMethods.ISEQUAL. A zero E leaves
        // the value copied from the default type instead of overwriting it with 0.
        if (!HelperMethods.ISEQUAL(profType.E, 0.0))
        {
          param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SYMMETRIC_SECTION_E);
          ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.E));
        }
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// Tube/round section described only by outer diameter D and wall thickness T. Create also
    /// sends every concrete profile here, so the cast decides whether anything is made.
    /// </summary>
    private static FamilySymbol CreateR(
      Document doc,
      FamilySymbol defaultSymbol,
      string name,
      ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeR profType = profileType as ProfileTypeR;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_D);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.D));
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_T);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.T));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// Solid round bar: the profile's H is written as the diameter D.
    /// </summary>
    private static FamilySymbol CreateS(Document doc, FamilySymbol defaultSymbol, string name, ProfileType profileType)
    {
      if (doc == null || defaultSymbol == null || string.IsNullOrEmpty(name) || profileType == null)
        return null;

      ProfileTypeS profType = profileType as ProfileTypeS;
      if (profType == null)
        return null;

      FamilySymbol symbol = null;
      try
      {
        symbol = defaultSymbol.Duplicate(name) as FamilySymbol;
        Parameter param = null;
        param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_D);
        ParameterUtils.SetParameterValue(param, GeometryConversion.ScaleToFeet(profType.H));
      }
      catch (System.Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return symbol;
    }

    /// <summary>
    /// Builds a brand-new family for profiles that have no matching library family. A family
    /// document is made from the template MappingUtils names for the object type, and the profile's
    /// outer polygon is extruded in it. The family is saved to the temp folder as familyName.rfa,
    /// loaded into doc, and the first loaded type is returned after it gets "Is Unfolded" = 1 and
    /// "Thickness". It returns null when the template file is missing or nothing could be loaded.
    /// </summary>
    private static FamilySymbol CreateDynamic(
      Document doc,
      string familyName,
      string symbolName,
      ProfileType profileType,
      SyncObjectType syncType)
    {
      string libPath = GetLibraryPath(doc) + "\\" + SteelModelSyncState.Instance(doc).MappingUtils.GetDefaultFamilyTemplateName(doc, syncType);
      if (!File.Exists(libPath))
        return null;

      // Opens a separate, unsaved family document. SaveFamily later closes it, so the family must
      // be saved before it is loaded into doc.
      Document familyDoc = doc.Application.NewFamilyDocument(libPath);
    
      // Gets the profile's outer outline as a polyline in the profile's own plane. The numeric
      // argument is passed through as the call's tolerance. CreateExtrusion turns this outline
      // into the solid.
      profileType.GetOuterAugPolygon(true, 0.0001, true, out Polyline3d polyline);

      // The extrusion runs inside a committed transaction on the family document.
      // DynamicProfilePreprocessor removes warnings raised on commit so they do not interrupt the
      // process.
      SteelModelUtilities.StartAndCommit(familyDoc, "Create profile", () =>
      {
        CreateExtrusion(familyDoc, polyline, symbolName);
        return true;
      }, new DynamicProfilePreprocessor());

      // The file name comes from the descriptor's ProfSectionType, so two calls with the same
      // value write to the same temporary path. SaveFamily's overwrite option lets the second save
      // replace the first.
      string filePath = Path.GetTempPath() + familyName + ".rfa";
      SaveFamily(familyDoc, filePath);
      // The lookup uses symbolName as the family name. If doc already holds a family of that name
      // in the category, its types are returned and the temp file is not loaded.
      var symbolIds = LoadEntireFamily(doc, filePath, symbolName, SteelModelSyncState.Instance(doc).MappingUtils.GetCategory(syncType));
      if (symbolIds.Count > 0)
      {
        // The temporary file is removed only when something was loaded. When the list is empty,
        // the .rfa stays in the temp folder.
        DeleteFamily(filePath);
        var elem = doc.GetElement(symbolIds.First());
        if (elem is FamilySymbol)
        {
          var param_unfolded = elem.LookupParameter("Is Unfolded");
          // "Is Unfolded" and "Thickness" are the two type parameters that CreateExtrusion added
          // to the family. LookupParameter finds them by name on the loaded type.
          ParameterUtils.SetParameterValue(param_unfolded, 1);
          var param_thic = elem.LookupParameter("Thickness");
          // The thickness comes from the profile's DSTV values (TS) and is scaled to feet like the
          // other lengths.
          ParameterUtils.SetParameterValue(param_thic, GeometryConversion.ScaleToFeet(profileType.GetDSTVValues().TS));
          return elem as FamilySymbol;
        }
      }

      return null;
    }

    private static void SetParameters(FamilySymbol symbol, ProfileType profileType)
    {
      if (symbol == null || profileType == null)
        return;

      ProfileCalcValues calcValues;
      // The calculated values feed area, inertia, shear areas and elastic and plastic moduli. The
      // structural data read later supplies area, weight and surface.
      profileType.GetCalcValues(out calcValues);
      Parameter param = null;
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_A);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.A,  UnitTypeId.SquareMillimeters));
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_I);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Iy, UnitTypeId.MillimetersToTheFourthPower));
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_i);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Iz, UnitTypeId.MillimetersToTheFourthPower));

      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Avy);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Avy, UnitTypeId.SquareMillimeters));
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Avz);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Avz, UnitTypeId.SquareMillimeters));

      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Wy);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Wy, UnitTypeId.CubicMillimeters));
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Wz);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Wz, UnitTypeId.CubicMillimeters));

      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Wypl);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Wypl, UnitTypeId.CubicMillimeters));
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_Wzpl);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(calcValues.Wzpl, UnitTypeId.CubicMillimeters));

      ProfileSectionValues structValues = profileType.GetStructuralData();
      // This writes the A parameter a second time. Because it comes last, the structural-data area
      // replaces the calculated area written at the start of the method.
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_A);
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(structValues.A, UnitTypeId.SquareMillimeters));
      param = symbol.get_Parameter(BuiltInParameter.STRUCTURAL_SECTION_COMMON_NOMINAL_WEIGHT);
      // The weight per length G is written into the nominal-weight parameter and converted as
      // kilogram-force per metre.
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(structValues.G, UnitTypeId.KilogramsForcePerMeter));
      param = symbol.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_U);
      // U is divided by 1000 before being treated as square metres per metre. For example, a U of
      // 1200 is stored as 1.2 m²/m converted to internal units.
      ParameterUtils.SetParameterValue(param, UnitUtils.ConvertToInternalUnits(structValues.U / 1000.0, UnitTypeId.SquareMetersPerMeter));
    }

    /// <summary>
    /// Fills the descriptor that drives family and type naming. Unfolded beams get a per-beam
    /// family key and their thickness as the type name. Dynamic profiles use their section subclass
    /// and run name. All other beams use the beam's own section type and name.
    /// </summary>
    private static FamilyDescriptor BuildFamilyDescriptor(Beam beam)
    {
      if (beam == null)
        return null;

      FamilyDescriptor familyDesc = new FamilyDescriptor();
      if (beam is UnfoldedStraightBeam)
      {
        var unfoldedBeam = beam as UnfoldedStraightBeam;
        {
          // Including the handle makes the key unique per beam, so each unfolded beam gets its own
          // family key. ProfSectionType is also the temporary file name in CreateDynamic.
          familyDesc.ProfSectionType = $"Unfolded {beam.Handle}";
          // The thickness is formatted with two decimals ("N2"), so 12.5 becomes "12.50"
          // (separators follow the current culture). Unfolded beams of equal thickness therefore
          // share a type name.
          familyDesc.ProfSectionName = unfoldedBeam.Thickness.ToString("N2"); ;
          familyDesc.ProfSectionShape = "Unfolded";
        }
      }
      else
      {
        ProfileType profType = beam.GetProfType();
        if (profType.IsDynamic)
        {
          string catStr, subStr;
          // Only the subclass string is kept; the category string returned with it is not used.
          profType.GetSectionClass(out catStr, out subStr);
          familyDesc.ProfSectionType = subStr;
          familyDesc.ProfSectionName = profType.RunName;          
        }
        else
        {
          familyDesc.ProfSectionType = beam.ProfSectionType;
          familyDesc.ProfSectionName = beam.ProfSectionName;
        }

        // The shape string comes from the profile for both branches; unfolded beams get the fixed
        // "Unfolded".
        familyDesc.ProfSectionShape = profType.GetSectionShape();
      }

      // Role is matched case-sensitively on "Column". Any role without it, including an empty one,
      // maps to a framing beam, which in turn chooses the family category and template.
      familyDesc.ObjectType = (beam.Role.Contains("Column") == true) ? SyncObjectType.StructuralFraming_Column : SyncObjectType.StructuralFraming_Beam;
      familyDesc.IsConcrete = beam is ConcreteBeam;
      familyDesc.Handle = beam.Handle;
      return familyDesc;
    }

    /// <summary>
    /// Failure handler used when the dynamic profile transaction commits. When the accessor is
    /// active it deletes every warning, then continues. Anything that is not a warning is not
    /// touched here.
    /// </summary>
    internal class DynamicProfilePreprocessor : IFailuresPreprocessor
    {
      public FailureProcessingResult PreprocessFailures(Autodesk.Revit.DB.FailuresAccessor failuresAccessor)
      {
        if (failuresAccessor.IsActive())
        {
          failuresAccessor.DeleteAllWarnings();
        }
        return FailureProcessingResult.Continue;
      }
    }

    /// <summary>
    /// Draws the profile into the family document. The outline is rotated into the template's
    /// extrusion plane, the type and its two type parameters are added, and the template's first
    /// extrusion is used as a seed for sketch plane and offsets. The new extrusion is locked to the
    /// "Member Left" and "Member Right" reference planes, and the seed is then deleted. If the
    /// template has no extrusion, the type and parameters are still added but no geometry is
    /// created.
    /// </summary>
    private static void CreateExtrusion(Document doc, Polyline3d polyline, string name)
    {
      if (doc == null || polyline == null)
        return;
      
      Matrix3d conv = new Matrix3d();
      // Maps the profile axes X to -Y, Y to Z and Z to -X. A point (1,0,0) moves to (0,-1,0) and
      // (0,1,0) to (0,0,1), so an outline drawn in the XY plane ends up in the YZ plane facing
      // along the X axis.
      Matrix3d rot = conv.SetToAlignCoordSys(Point3d.kOrigin, Vector3d.kXAxis, Vector3d.kYAxis, Vector3d.kZAxis, 
        Point3d.kOrigin, -Vector3d.kYAxis, Vector3d.kZAxis, -Vector3d.kXAxis);
      polyline.TransformBy(rot);

      doc.FamilyManager.NewType(name);
      // Both parameters are added as type parameters (last argument false). CreateDynamic later
      // sets them by name on the loaded type.
      doc.FamilyManager.AddParameter("Is Unfolded", GroupTypeId.General, SpecTypeId.Int.Integer, false);
      doc.FamilyManager.AddParameter("Thickness", GroupTypeId.General, SpecTypeId.Number, false);

      CurveArrArray profile = new CurveArrArray();
      profile.Append(GeometryConversion.ToCurveArray(GeometryConversion.ToCurveLoop(polyline)));

      Extrusion connectionGeometrySeed = ExtensionMethods.GetElementsFromModel<Extrusion>(doc).FirstOrDefault();
      if (connectionGeometrySeed != null)
      {
        // The solid gets depth 1.0 on the seed's sketch plane. Copying the seed's start and end
        // offsets then gives it the same extent as the template geometry.
        Extrusion memberExtrusion = doc.FamilyCreate.NewExtrusion(true, profile, connectionGeometrySeed.Sketch.SketchPlane, 1.0);
        if (memberExtrusion != null)
        {
          memberExtrusion.StartOffset = connectionGeometrySeed.StartOffset;
          memberExtrusion.EndOffset = connectionGeometrySeed.EndOffset;

          //Dimension member faces      
          doc.Regenerate();
          // A template without a view named "Ref. Level" yields a null view, and AddDimension then
          // returns without adding constraints.
          View view = ExtensionMethods.GetElementsFromModel<View>(doc).Where(x => x.Name.Equals("Ref. Level")).FirstOrDefault();
          // The face whose normal is -X is aligned to "Member Left" and the +X face to "Member
          // Right", matching the rotation above that set the extrusion along X.
          AddDimension(doc, "Member Left", memberExtrusion, view, XYZ.BasisX.Negate());
          AddDimension(doc, "Member Right", memberExtrusion, view, XYZ.BasisX);
        }
        // The seed is deleted only after its sketch plane and offsets have been used, so the
        // family ends with just the profile extrusion.
        doc.Delete(connectionGeometrySeed.Id); 
      }
    }

    /// <summary>
    /// Returns the first planar face of the extrusion's solids whose normal almost equals the given
    /// vector, or null. The app argument is only checked for null.
    /// </summary>
    private static PlanarFace FindFace(Autodesk.Revit.Creation.Application app, Extrusion extrusion, XYZ normal)
    {
      if (app == null || extrusion == null || normal == null)
        return null;

      Options opt = new Options();
      // References must be computed here, otherwise the faces carry no Reference and AddDimension
      // cannot align them.
      opt.ComputeReferences = true;
      GeometryElement geElem = extrusion.get_Geometry(opt);
      if (geElem == null)
        return null;

      IEnumerable<Solid> solids = SteelModelUtilities.GetSolidsFromGeometryElem(geElem);
      if (solids != null)
      {
        foreach (Solid solid in solids)
        {
          FaceArray fArray = solid.Faces;

          foreach (Face f in fArray)
          {
            if (f is PlanarFace)
            {
              var planarFace = (PlanarFace)f;
              if (planarFace.FaceNormal.IsAlmostEqualTo(normal))
                return planarFace;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Adds an alignment between the named reference plane and the extrusion face with the given
    /// normal. It locks the alignment when Revit allows, so the face is constrained to the plane. A
    /// missing plane, face or reference leaves the family unchanged.
    /// </summary>
    private static void AddDimension(Document doc, string refPlaneName, Extrusion extrusion, View view, XYZ normal)
    {
      if (doc == null || string.IsNullOrEmpty(refPlaneName) || extrusion == null || view == null)
        return;

      // The first reference plane with an exactly matching name is used.
      ReferencePlane refPlane = ExtensionMethods.GetElementsFromModel<ReferencePlane>(doc).Where(x => x.Name.Equals(refPlaneName)).FirstOrDefault();
      if (refPlane != null)
      {
        //### find a solid's planar face
        PlanarFace pFace = SymbolsManager.FindFace(doc.Application.Create, extrusion, normal);
        if (pFace != null)
        {
          Reference frpRef = refPlane.GetReference();
          Reference fpRef = pFace.Reference;

          if (frpRef != null && fpRef != null)
          {
            try
            {
              Dimension dim = doc.FamilyCreate.NewAlignment(view, frpRef, fpRef);
              if (dim != null)
              {
                if (dim.CanBeLocked())
                  dim.IsLocked = true;
              }
            }
            catch (System.Exception e)
            {
              SCAssert.Assert(false, e);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the type ids of every family in doc with the given name, filtered by category unless
    /// the category is INVALID. When none match and the file exists, the file is loaded in a
    /// transaction and its types are returned. An empty name returns an empty list, and ids follow
    /// the order of the families found.
    /// </summary>
    private static List<ElementId> LoadEntireFamily(Document doc, string filename, string familyName, BuiltInCategory cat)
    {
      if (string.IsNullOrEmpty(familyName))
        return new List<ElementId>();

      List<ElementId> result = new List<ElementId>();

      List<Family> fams = ExtensionMethods.GetElementsFromModel<Family>(doc).Where(x => x.Name.Equals(familyName)).ToList();
      // Filtering by category keeps a same-named family in another category, for example a beam
      // family when a column is wanted, from being returned.
      if (cat != BuiltInCategory.INVALID)
        fams = fams.Where(x => x.FamilyCategoryId.IntegerValue.Equals((int)cat)).ToList();

      if (fams.Count == 0 && !string.IsNullOrEmpty(filename) && File.Exists(filename))
      {
        Family fam = null;
        SteelModelUtilities.StartAndCommit(doc, "Load family", () =>
        {
          // The plain overload is tried first. If it reports false, loading is retried with a
          // LoadFamilyOptions handler, and fam is kept from whichever call set it.
          bool success = doc.LoadFamily(filename, out fam);
          if (success == false)
          {
            doc.LoadFamily(filename, new LoadFamilyOptions(), out fam);
          }
          return true;
        });

        // A null fam means both loads gave nothing, and the result stays empty.
        if (fam != null)
          fams.Add(fam);
      }

      foreach (Family fam in fams)
      {
        result.AddRange(fam.GetFamilySymbolIds());
      }

      return result;
    }
    /// <summary>
    /// Saves the family document to filePath, overwriting any file already there, then closes it
    /// without saving again. If SaveAs throws, the error is reported and Close is skipped, so the
    /// document stays open.
    /// </summary>
    private static void SaveFamily(Document family, string filePath)
    {
      SaveAsOptions options = new SaveAsOptions();
      options.OverwriteExistingFile = true;


      try
      {
        family.SaveAs(filePath, options);
        family.Close(false);
      }
      catch (System.Exception ex)
      {
        SCAssert.Assert(false, ex);
      }

    }
    /// <summary>
    /// Removes the temporary family file if present. Errors such as a locked file are reported and
    /// not thrown, so the caller's result is unaffected.
    /// </summary>
    private static void DeleteFamily(string filePath)
    {
      if (string.IsNullOrEmpty(filePath))
        return;

      try
      {
        if (File.Exists(filePath))
          File.Delete(filePath);
      }
      catch (System.Exception ex)
      {
        SCAssert.Assert(false, ex);
      }
    }

    /// <summary>
    /// Lists the profile kinds that Create sends to CreateDynamic instead of a library family. Any
    /// kind not listed returns false.
    /// </summary>
    internal static bool IsPSDynamic(ProfileType.eProfType type)
    {
      bool supported = false;

      switch (type)
      {
        case ProfileType.eProfType.AccTTube:
        case ProfileType.eProfType.BuiltUpBeam:
        case ProfileType.eProfType.BuiltUpColumn:
        case ProfileType.eProfType.CHS:
        case ProfileType.eProfType.CP:
        case ProfileType.eProfType.CT:
        case ProfileType.eProfType.CZ:
        case ProfileType.eProfType.DiamondSection:
        case ProfileType.eProfType.EA:
        case ProfileType.eProfType.FI:
        case ProfileType.eProfType.GrpSymTaperFlange:
        case ProfileType.eProfType.HisTTube:
        case ProfileType.eProfType.HPCross:
        case ProfileType.eProfType.IQ:
        case ProfileType.eProfType.MacPherson:
        case ProfileType.eProfType.P:
        case ProfileType.eProfType.PSc:
        case ProfileType.eProfType.PSr:
        case ProfileType.eProfType.SHS:
        case ProfileType.eProfType.Trapezium:
        case ProfileType.eProfType.DynamicProfile:
          supported = true;
          break;
        default:
          break;
      }

      return supported;
    }

    /// <summary>
    /// True only for UNDEFINED, CFCZ, CFCH and CFRR, and false for every other kind.
    /// </summary>
    internal static bool IsUnsupported(ProfileType.eProfType type)
    {
      bool unsupported = false;

      if (type == ProfileType.eProfType.UNDEFINED || type == ProfileType.eProfType.CFCZ || type == ProfileType.eProfType.CFCH || type == ProfileType.eProfType.CFRR)
      {
        unsupported = true;
      }

      return unsupported;
    }

    /// <summary>
    /// True for the Conc* profile kinds listed. Create checks this before IsPSDynamic and routes
    /// these kinds to CreateR.
    /// </summary>
    internal static bool IsConcreteProfile(ProfileType.eProfType type)
    {
      if (type == ProfileType.eProfType.ConcBox ||
          type == ProfileType.eProfType.ConcC  ||
          type == ProfileType.eProfType.ConcCI ||
          type == ProfileType.eProfType.ConcCI1 ||
          type == ProfileType.eProfType.ConcCIU1 ||
          type == ProfileType.eProfType.ConcCII ||
          type == ProfileType.eProfType.ConcCircle ||
          type == ProfileType.eProfType.ConcCIT ||
          type == ProfileType.eProfType.ConcCIU ||
          type == ProfileType.eProfType.ConcCIU1 ||
          type == ProfileType.eProfType.ConcCIUsh ||
          type == ProfileType.eProfType.ConcCL ||
          type == ProfileType.eProfType.ConcCL_4 ||
          type == ProfileType.eProfType.ConcCR ||
          type == ProfileType.eProfType.ConcCRot ||
          type == ProfileType.eProfType.ConcCS ||
          type == ProfileType.eProfType.ConcCT ||
          type == ProfileType.eProfType.ConcCTU ||
          type == ProfileType.eProfType.ConcCU ||
          type == ProfileType.eProfType.ConcCUU1 ||
          type == ProfileType.eProfType.ConcHexagon ||
          type == ProfileType.eProfType.ConcHexumbrella ||
          type == ProfileType.eProfType.ConcHRot ||
          type == ProfileType.eProfType.ConcLAc ||
          type == ProfileType.eProfType.ConcLAe ||
          type == ProfileType.eProfType.ConcLZ ||
          type == ProfileType.eProfType.ConcOctagon ||
          type == ProfileType.eProfType.ConcOctumbrella ||
          type == ProfileType.eProfType.ConcOrot ||
          type == ProfileType.eProfType.ConcR ||
          type == ProfileType.eProfType.ConcS ||
          type == ProfileType.eProfType.ConcT ||
          type == ProfileType.eProfType.ConcTL ||
          type == ProfileType.eProfType.ConcTR ||
          type == ProfileType.eProfType.ConcTRot ||
          type == ProfileType.eProfType.ConcU ||
          type == ProfileType.eProfType.ConcUE ||
          type == ProfileType.eProfType.ConcZL ||
          type == ProfileType.eProfType.ConcZR ||
          type == ProfileType.eProfType.ConcZRot
        )
        return true;

      return false;
    }
  }
}
