// Part 018 (services): the jobs of the steel model's services (issue 27) that the core's tests do not reach.
using ASRepository.Criteria;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.Materials;
using Xunit;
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
    }
}
