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
    }
}
