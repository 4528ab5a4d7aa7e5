// Part 004: the results explorer's colour map of a surface result, run by the host stand-in from its manifest on a
// document whose package part 019 wrote (through ResultsExplorerTests' host runner and commands; the package is
// written in the host, so that no test writes schemas in this process beside the other results tests).
using System;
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

        /// <summary>Writes a package "Static" into the open document through 019 (in the host, as an analysis add-in
        /// would): the floor's surface result "Deflection" (one the explorer reads by its name) for DL at three of its
        /// corners ("X", "Y", "Z" in metres).</summary>
        public class SlabPackageCommand : IExternalCommand
        {
            /// <summary>The floor's surface results with their kinds.</summary>
            protected virtual (string Name, MeasurementResultType Type)[] SurfaceResults { get { return new[] { ("Deflection", MeasurementResultType.SurfaceIndRes) }; } }

            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;
                var transaction = new Transaction(doc);
                transaction.Start();
                ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(Guid.NewGuid(), "Static", UnitsSystem.Metric, ResultsPackageTypes.Static);
                var measurements = new[] { (Name: "X", Type: MeasurementResultType.Domain, Values: new[] { 0.0, 3.048, 0 }),
                    (Name: "Y", Type: MeasurementResultType.Domain, Values: new[] { 0.0, 0, 3.048 }),
                    (Name: "Z", Type: MeasurementResultType.Domain, Values: new[] { 0.0, 0, 0 }) }
                    .Concat(SurfaceResults.Select(r => (r.Name, r.Type, Values: new[] { 1.0, 2, 3 })));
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

        /// <summary>The package with the floor's named surface result "MXX" instead (the explorer reads it under this
        /// spelling and downloads it under "Mxx"), and the list of the analysis's surface results, "ForceMxx".</summary>
        public class SlabMxxPackageCommand : SlabPackageCommand
        {
            protected override (string Name, MeasurementResultType Type)[] SurfaceResults
            {
                get { return new[] { ("MXX", MeasurementResultType.SurfaceIndRes), ("ForceMxx", MeasurementResultType.SurfaceResults) }; }
            }
        }

        [Fact]
        public void ApplyDrawsTheCheckedSurfaceResultAsAColourMapOnTheSlabInTheActiveView()
        {
            string model = ResultsExplorerTests.TempFile("slab.json");
            File.WriteAllText(model, SlabModel);
            string output = ResultsExplorerTests.RunExplorer(model, "run Apply\n" + ResultsExplorerTests.IdleDrawing + "run Drawn", "run Slab package\n");
            // One map on the slab's analytical surface with the values at its three corners (1, 2, 3 N m/m, in the
            // host's imperial units).
            Assert.Contains("primitives 1\nprimitive on 9: Deflection values 0.000225 0.00045 0.000674\n", output);
        }

        [Fact]
        public void ASurfaceResultOfItsOwnNameIsListedWithTheExtremesOfItsValues()
        {
            string model = ResultsExplorerTests.TempFile("slab.json");
            File.WriteAllText(model, SlabModel);
            string output = ResultsExplorerTests.RunExplorer(model, "run List", "run Slab package\n");
            // The floor's "Deflection" (1, 2, 3 at its corners): its row's range is that of its values.
            Assert.Contains("row Deflection max 3 min 1\n", output);
        }

        [Fact]
        public void ASurfaceResultNamedMXXIsListedWithItsExtremesAndDrawnAsAColourMap()
        {
            string model = ResultsExplorerTests.TempFile("slab.json");
            File.WriteAllText(model, SlabModel);
            string output = ResultsExplorerTests.RunExplorer(model, "run List\nrun Apply\n" + ResultsExplorerTests.IdleDrawing + "run Drawn", "run Slab MXX package\n");
            // The floor's moment Mxx (read as MXX, downloaded as Mxx): its extremes, and its map at the three corners.
            Assert.Contains("row I_FRT_DETAILED_MXX max 3 min 1\n", output);
            Assert.Contains("primitives 1\nprimitive on 9: I_FRT_DETAILED_MXX values 0.000225 0.00045 0.000674\n", output);
        }
    }
}
