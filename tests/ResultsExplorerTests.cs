// Part 004: the results explorer. So far its results description (Sdx), read from a results package that 019
// stores in the document.
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using ResultsExplorer.Sdx;
using Xunit;

namespace Tests
{
    public class ResultsExplorerTests
    {
        // A beam (1, structural framing) with its analytical bar (8) along X, two load cases and a combination.
        private const string Model = @"{""Title"": ""Frame"", ""Elements"": [
            {""Id"": 1, ""Class"": ""FamilyInstance"", ""Name"": ""Beam"", ""Properties"": {""Category"": -2001320, ""AnalyticalModel"": 8}},
            {""Id"": 2, ""Class"": ""LoadCase"", ""Name"": ""DL""},
            {""Id"": 3, ""Class"": ""LoadCase"", ""Name"": ""LL""},
            {""Id"": 4, ""Class"": ""LoadCombination"", ""Name"": ""ULS"", ""Properties"": {""Type"": ""Combination"", ""Components"": [{""Id"": 2, ""Factor"": 1.35}, {""Id"": 3, ""Factor"": 1.5}]}},
            {""Id"": 8, ""Class"": ""AnalyticalModel"", ""Name"": ""Beam bar"", ""Properties"": {""Category"": -2005202, ""Curve"": [0, 0, 0, 10, 0, 0]}}]}";

        private static readonly ElementId Beam = new ElementId(1), DL = new ElementId(2), LL = new ElementId(3);

        private static readonly object serviceLock = new object();

        /// <summary>Opens the model with a package of the beam's axial forces for DL and LL.</summary>
        private static ResultsPackage OpenModelWithPackage(out Document doc)
        {
            string path = Path.Combine(Path.GetTempPath(), "re-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, Model);
            lock (serviceLock)
                if (ExternalServiceRegistry.GetService(ResultsProviderService.Id) == null) ResultsProviderService.RegisterService();
            doc = Document.Open(path);
            Guid guid = Guid.NewGuid();
            var transaction = new Transaction(doc);
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(guid, "Static", UnitsSystem.Metric, ResultsPackageTypes.Static);
            builder.AddMeasurement("FX", MeasurementResultType.BarIndRes, SpecTypeId.Force, UnitTypeId.Newtons, MeasurementDependencyType.LoadCaseDependent);
            builder.SetValues(Beam, DL, "FX", MeasurementResultType.BarIndRes, new[] { 10.0, 20, 30 });
            builder.SetValues(Beam, LL, "FX", MeasurementResultType.BarIndRes, new[] { -4.0, 0, 8 });
            builder.Finish();
            transaction.Commit();
            return ResultsAccess.CreateResultsAccess(doc).GetResultsPackage(guid);
        }

        [Fact]
        public void HeaderReadFromAPackageListsItsLoadCasesElementsAndResultTypes()
        {
            ResultsPackage package = OpenModelWithPackage(out Document doc);
            SdxHeader header = SdxHeader.Create();
            header.ReadResultsBuilder(package, doc);

            Assert.Equal(new[] { "DL", "LL", "ULS" }, header.LoadCase.Select(c => c.Name));
            Assert.True(header.LoadCase.Single(c => c.Name == "ULS").IsCombination);

            // The bar's FX (the package's name) is its "Mx" result (the explorer's naming), drawn as a diagram
            // along the beam's local Z, which its analytical bar along X gives as the global Z.
            int mx = (int)SdxData.EPhysical.I_EVT_FORCE_BAR_MX;
            SdxResultItemInfo onBeam = header.Element[1].Result[mx];
            Assert.Equal(SdxData.EDisplaType.DIAGRAM, onBeam.DisplayType);
            Assert.Equal(new[] { 0.0, 0, 1 }, new[] { onBeam.Direction.X, onBeam.Direction.Y, onBeam.Direction.Z }.Select(v => Math.Round(v, 9)));
            Assert.Equal((int)SdxData.EMeasure.I_UT_MOMENT, header.Result[mx].MeasureType);
        }
    }
}
