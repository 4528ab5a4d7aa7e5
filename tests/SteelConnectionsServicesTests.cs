// Part 018 (services): the jobs of the steel model's services (issue 27) that the core's tests do not reach.
using System.IO;
using ASRepository.Criteria;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.FamilyProfile;
using Autodesk.SteelConnectionsDB.Materials;
using Xunit;
using Point3d = Autodesk.AdvanceSteel.Geometry.Point3d;
using SteelMaterial = ASDataObjects.AstorBase.Material;

namespace Tests
{
    // Uses the steel stand-in's native core (its current document): one at a time with the core's tests.
    [Collection("steel native core")]
    public class SteelConnectionsServicesTests
    {
        [Fact]
        public void TheSteelEngineFindsADocumentsMaterialByItsKeyThroughTheRepositoryAdapter()
        {
            var document = SteelConnectionsDBTests.Frame("Materials");
            var asset = document.AddElement(new PropertySetElement());
            asset.Properties["MinimumYieldStress"] = UnitUtils.ConvertToInternalUnits(355, UnitTypeId.NewtonsPerSquareMillimeter);
            asset.Properties["Density"] = UnitUtils.ConvertToInternalUnits(7850, UnitTypeId.KilogramsPerCubicMeter);
            var steel = document.AddElement(new Material { Name = "S355" });
            steel.Properties["StructuralAssetId"] = asset.Id.IntegerValue;
            document.AddElement(new Material { Name = "Glass" });
            Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
            try
            {
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
                using (SteelModelManager.Instance.GetASLowLevelModelAccess(attachment, true, false))
                {
                    var materials = MaterialRepositoryContext.Instance.GetRepository<SteelMaterial>();
                    SteelMaterial found = materials.Select(new SingleSelByPropValue<SteelMaterial, string>("Key", "S355"));
                    Assert.Equal("S355", found.RunName);
                    Assert.Equal(1, found.Group);
                    Assert.Equal(355, found.Fy, 6);
                    Assert.Equal(7.85e-06, found.weight, 12);
                    // a key the document has no material for: its default steel material
                    Assert.Equal("S355", materials.Select(new SingleSelByPropValue<SteelMaterial, string>("Key", "S235")).RunName);
                    Assert.Single(materials.Select(new SelectAll<SteelMaterial>()));
                }
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        [Fact]
        public void ABeamsProfileGetsItsFramingTypeFromTheLibraryFamilyOnceAndFindsItAgain()
        {
            var document = SteelConnectionsDBTests.Frame("Profiles");
            // the library's family of I profiles where the part looks for it (under Mono the "\\" it joins stays in the name)
            string templates = Path.Combine(Path.GetTempPath(), "SteelHostData", "2022", "ENU", "Family Templates");
            Directory.CreateDirectory(templates);
            string family = Path.Combine(templates, "English Metric\\I.rfa");
            Document.New("I").SaveAs(family);
            var profile = new ProfileTypeI { B = 200, H = 190, Tf = 10, Tw = 6.5 };
            ProfilesManager.RegisterDynamic(profile);
            Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
            try
            {
                using (SteelModelManager.Instance.GetASLowLevelModelAccess(SteelModelManager.Instance.GetAttachments(document), false, false))
                {
                    var beam = new StraightBeam(profile.InternalName, new Point3d(0, 0, 0), new Point3d(6000, 0, 0));
                    ElementType type = SymbolsManager.GetOrCreateSymbol(document, beam);
                    Assert.Equal(profile.InternalName, type.Name);
                    Assert.Equal(UnitUtils.ConvertToInternalUnits(190, UnitTypeId.Millimeters), type.get_Parameter(BuiltInParameter.PL_MEMBER_FAM_SECTION_H).AsDouble(), 9);
                    Assert.Equal(type.Id, SymbolsManager.GetOrCreateSymbol(document, beam).Id);
                }
            }
            finally
            {
                SteelModelManager.Instance.CloseAttachedModel(document);
                File.Delete(family);
            }
        }
    }
}
