// Part 018: the steel model attached to a host document (its core, as far as it is in the build).
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnectionsDB;
using Xunit;

namespace Tests
{
    public class SteelConnectionsDBTests
    {
        static string Posts(Action action)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        [Fact]
        public void FailedAssertionPostsAWarningWithTheExceptionsMessagesAndTheStackTraceOnlyWhenErrorMessagesAreOn()
        {
            var error = new InvalidOperationException("outer", new ArgumentException("inner"));
            Assert.Equal("", Posts(() => SCAssert.Assert(true, "never posted")));

            string posts = Posts(() => SCAssert.Assert(false, error));
            Assert.Contains("[debug warning] Steel Connections: \nExceptionMessage:outer\nInnerExceptionMessage:inner\n", posts);
            Assert.Contains("SteelConnectionsDBTests.cs:", posts);
            Assert.DoesNotContain("[debug info]", posts);
            Assert.Equal("", Posts(() => new AssertHandler().Assert("engine", "core.cpp", 7)));

            Environment.SetEnvironmentVariable("STEEL_ERROR_MESSAGES", "1");
            try
            {
                posts = Posts(() => SCAssert.Assert(false, "no beam"));
                Assert.Contains("[debug warning] Steel Connections: no beam\n", posts);
                Assert.Contains("[debug info] Steel Connections: Cyborg: Assertion stack trace:", posts);
                Assert.Contains("[debug info] SteelCore: SteelConnectionsCore: engine on Actual line: 7 (core.cpp:",
                    Posts(() => new AssertHandler().Assert("engine", "core.cpp", 7)));
            }
            finally { Environment.SetEnvironmentVariable("STEEL_ERROR_MESSAGES", null); }
        }
    
        [Fact]
        public void TheStartRegistersTheHostsForceProviderWhichReadsEndForcesInKilonewtonsAndACacheKeepsThem()
        {
            Assert.Contains("started Steel Connections DB: Succeeded", HostRunner.Run(""));

            var document = Document.New("Frame");
            var model = document.AddElement(new AnalyticalModel());
            model.get_Parameter(BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_X).Set(UnitUtils.ConvertToInternalUnits(12.5, UnitTypeId.Kilonewtons));
            model.get_Parameter(BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Z).Set(UnitUtils.ConvertToInternalUnits(-3, UnitTypeId.KilonewtonMeters));
            var beam = document.AddElement(new FamilyInstance());
            beam.Properties["AnalyticalModel"] = model.Id.IntegerValue;
            var manager = ForceProviderAddInManager.GetInstance();
            var application = new SteelConnectionsDBApplication();
            application.OnStartup(new ControlledApplication());
            try
            {
                double f = 99;
                Assert.Equal(new List<string> { "" }, manager.GetForcePaths("Revit", document));
                Assert.True(manager.GetForce("Revit", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(12.5, f, 9);
                Assert.True(manager.GetForce("Revit", "", document, beam.Id, ForceId.MzEnd, ref f));
                Assert.Equal(-3, f, 9);
                Assert.False(manager.GetForce("Robot", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(-3, f, 9);

                var cache = new CachedForcePropviderAddIn("Snapshot");
                Assert.False(cache.FillPathsAndDataFrom("Robot", new List<ElementId> { beam.Id }, document));
                Assert.True(cache.FillPathsAndDataFrom("Revit", new List<ElementId> { beam.Id }, document));
                manager.RegisterAddIn(cache);
                model.Properties["Enabled"] = false;
                Assert.False(manager.GetForce("Revit", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(0, f);
                Assert.True(manager.GetForce("Snapshot", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(12.5, f, 9);
                Assert.False(manager.GetForce("Snapshot", "", document, model.Id, ForceId.FxStart, ref f));
                Assert.Contains("Snapshot", manager.GetAddInNames());
                manager.DeregisterAddIn(cache);
            }
            finally { application.OnShutdown(null); }
            Assert.Null(manager.GetAddIn("Revit"));
        }
    
        [Fact]
        public void ABeamIsDrawnByItsSystemLineInFeetWhosePieceKeepsItsIdThroughTheObjectsCache()
        {
            var rvtDoc = Document.New("Frame");
            var steelDoc = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument();
            using (var trans = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction(steelDoc))
            {
                var beam = new Autodesk.AdvanceSteel.Modelling.StraightBeam("HEA200",
                    new Autodesk.AdvanceSteel.Geometry.Point3d(0, 0, 0), new Autodesk.AdvanceSteel.Geometry.Point3d(6096, 0, 0));
                IList<GeometryObject> fine, medium, coarse;
                Transform trf;
                var first = SteelGraphicsUtilities.GetGraphics(rvtDoc, beam, out fine, out medium, out coarse, out trf, null, true, true);
                var line = Assert.IsType<Line>(Assert.Single(coarse));
                Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(20, 0, 0)));
                Assert.Single(fine);
                Assert.True(trf.Origin.IsAlmostEqualTo(XYZ.Zero));

                AsyncRvtDataSerializer.SaveGraphicalData(beam, first);
                var cached = AsyncRvtDataSerializer.LoadGraphicalData(beam);
                var again = SteelGraphicsUtilities.GetGraphics(rvtDoc, beam, out fine, out medium, out coarse, out trf, cached, true, true);
                Assert.Equal(first.Pieces["SystemLine"], again.Pieces["SystemLine"]);

                // a task that gave the sub-elements new ids: the cache takes them
                Guid newId = Guid.NewGuid();
                cached.Adapt(new Dictionary<Guid, Guid> { { first.Pieces["SystemLine"], newId } });
                Assert.Equal(newId, cached.Pieces["SystemLine"]);
                trans.Commit();
            }
        }

        [Fact]
        public void AnObjectWithNothingToDrawGivesNoGraphicsAndAnAssertionOnlyWhenAsked()
        {
            var steelDoc = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument();
            using (var trans = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction(steelDoc))
            {
                var contour = new Autodesk.AdvanceSteel.Geometry.Polyline3d();
                var corners = new[] { new Autodesk.AdvanceSteel.Geometry.Point3d(0, 0, 0), new Autodesk.AdvanceSteel.Geometry.Point3d(200, 0, 0), new Autodesk.AdvanceSteel.Geometry.Point3d(200, 100, 0) };
                for (int i = 0; i < 2; i++)
                    contour.CreateFrom(corners[i], corners[i + 1], Autodesk.AdvanceSteel.Geometry.VertexInfo.kNone);
                contour.IsClosed = true;
                var plate = Autodesk.AdvanceSteel.Modelling.Plate.Create(contour);
                IList<GeometryObject> fine, medium, coarse;
                Transform trf;
                GraphicsGenerationDataHistory history = null;
                Assert.Equal("", Posts(() => history = SteelGraphicsUtilities.GetGraphics(null, plate, out fine, out medium, out coarse, out trf, null, false, false)));
                Assert.Null(history);
                Assert.Contains("Steel object without graphics", Posts(() => SteelGraphicsUtilities.GetGraphics(null, plate, out fine, out medium, out coarse, out trf, null, true, false)));
                Assert.Null(AsyncRvtDataSerializer.LoadGraphicalData(plate));
                trans.Commit();
            }
        }

        [Fact]
        public void AnObjectsSubElementMapIsKeptWithItAndAnEmptyOneTakesItAway()
        {
            var steelDoc = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument();
            using (var trans = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction(steelDoc))
            {
                var beam = new Autodesk.AdvanceSteel.Modelling.StraightBeam("HEA200",
                    new Autodesk.AdvanceSteel.Geometry.Point3d(0, 0, 0), new Autodesk.AdvanceSteel.Geometry.Point3d(3000, 0, 0));
                Assert.Empty(AsyncRvtDataSerializer.LoadSubelementsData(beam));
                var sub = new SubelementsInfo.SubelementInfo { subId = Guid.NewGuid(), rvtSubId = 3, directParentId = beam.GetUniqueId() };
                AsyncRvtDataSerializer.SaveSubelementsData(beam, new Dictionary<Guid, SubelementsInfo.SubelementInfo> { { sub.subId, sub } });
                var read = Assert.Single(AsyncRvtDataSerializer.LoadSubelementsData(beam));
                Assert.Equal(sub.subId, read.Key);
                Assert.Equal(3, read.Value.rvtSubId);
                Assert.Equal(beam.GetUniqueId(), read.Value.directParentId);
                AsyncRvtDataSerializer.SaveSubelementsData(beam, new Dictionary<Guid, SubelementsInfo.SubelementInfo>());
                Assert.Empty(AsyncRvtDataSerializer.LoadSubelementsData(beam));
                trans.Commit();
            }
        }
    }
}
