// Part 004: the results explorer's colour map of a surface result, run by the host stand-in from its manifest on a
// document whose package part 019 wrote (the test commands of ResultsExplorerTests act on the open dialog; the package
// is written in the host, so that no test writes schemas in this process beside the other results tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.UI;
using Xunit;

namespace Tests
{
    public class ResultsExplorerSurfaceTests
    {
        // A floor (7) with its analytical surface (9), a square of 10 feet at the level 0, and a load case.
        private const string SlabModel = @"{""Title"": ""Slab"", ""Elements"": [
            {""Id"": 2, ""Class"": ""LoadCase"", ""Name"": ""DL""},
            {""Id"": 7, ""Class"": ""Floor"", ""Name"": ""Slab"", ""Properties"": {""Category"": -2000032, ""AnalyticalModel"": 9}},
            {""Id"": 9, ""Class"": ""AnalyticalModel"", ""Name"": ""Slab surface"", ""Properties"": {""Category"": -2005205, ""Outline"": [[0, 0, 0], [10, 0, 0], [10, 10, 0], [0, 10, 0]]}}]}";

        private static string TempFile(string name) { return Path.Combine(Path.GetTempPath(), "re-" + Guid.NewGuid().ToString("N") + "-" + name); }

        /// <summary>Writes a package "Static" into the open document through 019 (in the host, as an analysis add-in
        /// would): the floor's surface result "Deflection" (one the explorer reads by its name) for DL at three of its
        /// corners ("X", "Y", "Z" in metres).</summary>
        public class SlabPackageCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;
                var transaction = new Transaction(doc);
                transaction.Start();
                ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(Guid.NewGuid(), "Static", UnitsSystem.Metric, ResultsPackageTypes.Static);
                var measurements = new[] { (Name: "X", Type: MeasurementResultType.Domain, Values: new[] { 0.0, 3.048, 0 }),
                    (Name: "Y", Type: MeasurementResultType.Domain, Values: new[] { 0.0, 0, 3.048 }),
                    (Name: "Z", Type: MeasurementResultType.Domain, Values: new[] { 0.0, 0, 0 }),
                    (Name: "Deflection", Type: MeasurementResultType.SurfaceIndRes, Values: new[] { 1.0, 2, 3 }) };
                foreach (var measurement in measurements)
                {
                    builder.AddMeasurement(measurement.Name, measurement.Type, measurement.Type == MeasurementResultType.Domain ? SpecTypeId.Custom : SpecTypeId.LinearMoment,
                        measurement.Type == MeasurementResultType.Domain ? UnitTypeId.Custom : UnitTypeId.NewtonMetersPerMeter, MeasurementDependencyType.LoadCaseDependent);
                    builder.SetValues(new ElementId(7), new ElementId(2), measurement.Name, measurement.Type, measurement.Values);
                }
                builder.Finish();
                transaction.Commit();
                return Result.Succeeded;
            }
        }

        private static readonly string Idle = string.Concat(Enumerable.Repeat("idle\n", 6));

        /// <summary>Runs the host on the slab model, writes its package, opens the explorer, and runs the commands
        /// (ResultsExplorerTests').</summary>
        private static string RunExplorer(string commands)
        {
            string model = TempFile("slab.json");
            File.WriteAllText(model, SlabModel);
            string folder = TempFile("addins"), tests = Path.Combine(HostRunner.BinFolder, "Tests.dll");
            Directory.CreateDirectory(folder);
            Func<Type, string, string> command = (type, text) => "<AddIn Type=\"Command\"><Assembly>" + tests + "</Assembly><FullClassName>" + type.FullName + "</FullClassName><Text>" + text + "</Text></AddIn>";
            File.WriteAllText(Path.Combine(folder, "Explorer.addin"), "<AddIns>" + command(typeof(SlabPackageCommand), "Slab package")
                + command(typeof(ResultsExplorerTests.ToggleAndApplyCommand), "Apply") + command(typeof(ResultsExplorerTests.DrawnCommand), "Drawn")
                + command(typeof(ResultsExplorerTests.WaitCommand), "Wait") + "</AddIns>");
            string output = "";
            for (int attempt = 0; attempt < 3 && (attempt == 0 || output.Contains("Could not open display")); attempt++)
                output = HostRunner.Run("open " + model + "\nrun Slab package\nrun Results Explorer\n" + Idle + commands, new Dictionary<string, string> { ["HOST_ADDINS"] = folder });
            return output;
        }

        [Fact]
        public void ApplyDrawsTheCheckedSurfaceResultAsAColourMapOnTheSlabInTheActiveView()
        {
            string output = RunExplorer("run Apply\n" + Idle + "run Wait\n" + Idle + "run Drawn");
            // One map on the slab's analytical surface with the values at its three corners (1, 2, 3 N m/m, in the
            // host's imperial units).
            Assert.Contains("primitives 1\nprimitive on 9: Deflection values 0.000225 0.00045 0.000674\n", output);
        }
    }
}
