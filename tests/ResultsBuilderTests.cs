// Part 019: the results store, packages of analysis results in a document's extensible storage,
// started by the host stand-in through its manifest and read back through ResultsAccess.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Writes result packages through the builder, reads them back through fresh accesses, and runs
    /// the host with provider add-ins. Combination and envelope values are checked against factored
    /// sums worked out from the Model data.
    /// </summary>
    public class ResultsBuilderTests
    {
        // A beam (1), two load cases, a combination ULS = 1.35 DL + 1.5 LL, an envelope of DL x1.0, DL x1.35
        // and LL x1.5, a point load (6) and a slab (7).
        private const string Model = @"{""Title"": ""Frame"", ""Elements"": [
            {""Id"": 1, ""Class"": ""FamilyInstance"", ""Name"": ""Beam""},
            {""Id"": 2, ""Class"": ""LoadCase"", ""Name"": ""DL""},
            {""Id"": 3, ""Class"": ""LoadCase"", ""Name"": ""LL""},
            {""Id"": 4, ""Class"": ""LoadCombination"", ""Name"": ""ULS"", ""Properties"": {""Type"": ""Combination"", ""Components"": [{""Id"": 2, ""Factor"": 1.35}, {""Id"": 3, ""Factor"": 1.5}]}},
            {""Id"": 5, ""Class"": ""LoadCombination"", ""Name"": ""ENV"", ""Properties"": {""Type"": ""Envelope"", ""Components"": [{""Id"": 2, ""Factor"": 1.0}, {""Id"": 2, ""Factor"": 1.35}, {""Id"": 3, ""Factor"": 1.5}]}},
            {""Id"": 6, ""Class"": ""PointLoad"", ""Name"": ""P1"", ""Properties"": {""Fz"": -10.0}},
            {""Id"": 7, ""Class"": ""Floor"", ""Name"": ""Slab""}]}";

        /// <summary>
        /// These ids match those in Model. The point load, 6, is only changed through the host's
        /// commands.
        /// </summary>
        private static readonly ElementId Beam = new ElementId(1), DL = new ElementId(2), LL = new ElementId(3), ULS = new ElementId(4), ENV = new ElementId(5), Slab = new ElementId(7);

        /// <summary>
        /// The service registry is shared by every fact in the process. Checking and registering
        /// under this lock means parallel facts register the service once.
        /// </summary>
        private static readonly object serviceLock = new object();

        /// <summary>
        /// A fresh GUID in each name keeps files from parallel facts and earlier runs apart.
        /// </summary>
        private static string TempFile(string name) { return Path.Combine(Path.GetTempPath(), "rb-" + Guid.NewGuid().ToString("N") + "-" + name); }

        /// <summary>Opens a model file; ResultsAccess runs the results service, which the application registers at start.</summary>
        internal static Document Open(string path)
        {
            lock (serviceLock)
                if (ExternalServiceRegistry.GetService(ResultsProviderService.Id) == null) ResultsProviderService.RegisterService();
            return Document.Open(path);
        }

        private static Document OpenModel()
        {
            string path = TempFile("model.json");
            File.WriteAllText(path, Model);
            return Open(path);
        }

        private static void AddBeamAndSlabResults(ResultsPackageBuilder builder)
        {
            // X, Y and Z are the domain coordinates. FX is a bar force and MXX a surface moment,
            // all varying by load case.
            builder.AddMeasurement("X", MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
            builder.AddMeasurement("Y", MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
            builder.AddMeasurement("Z", MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
            builder.AddMeasurement("FX", MeasurementResultType.Bar, SpecTypeId.Force, UnitTypeId.Newtons, MeasurementDependencyType.LoadCaseDependent);
            builder.AddMeasurement("MXX", MeasurementResultType.Surface, SpecTypeId.LinearMoment, UnitTypeId.NewtonMetersPerMeter, MeasurementDependencyType.LoadCaseDependent);
            foreach (var load in new[] { DL, LL })
            {
                // The beam has three result points, at x = 0, 2 and 4.
                builder.SetValues(Beam, load, "X", MeasurementResultType.Domain, new[] { 0.0, 2, 4 });
                // The slab has three nodes: (0, 0, 0), (1, 0, 0) and (0, 1, 0).
                builder.SetValues(Slab, load, "X", MeasurementResultType.Domain, new[] { 0.0, 1, 0 });
                builder.SetValues(Slab, load, "Y", MeasurementResultType.Domain, new[] { 0.0, 0, 1 });
                builder.SetValues(Slab, load, "Z", MeasurementResultType.Domain, new[] { 0.0, 0, 0 });
            }
            // These are the per-case values that later facts combine: FX is 10, 20, 30 under DL
            // and -4, 0, 8 under LL.
            builder.SetValues(Beam, DL, "FX", MeasurementResultType.Bar, new[] { 10.0, 20, 30 });
            builder.SetValues(Beam, LL, "FX", MeasurementResultType.Bar, new[] { -4.0, 0, 8 });
            builder.SetValues(Slab, DL, "MXX", MeasurementResultType.Surface, new[] { 1.0, 2, 3 });
            builder.SetValues(Slab, LL, "MXX", MeasurementResultType.Surface, new[] { -1.0, 0, 5 });
        }

        /// <summary>Writes a package with beam and slab results for DL and LL into the document's storage.</summary>
        private static Guid WritePackage(Document doc)
        {
            Guid guid = Guid.NewGuid();
            var transaction = new Transaction(doc);
            // The package is created and finished inside an open transaction, which is committed
            // only after Finish.
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(guid, "Static", UnitsSystem.Metric, ResultsPackageTypes.Static);
            AddBeamAndSlabResults(builder);
            builder.Finish();
            transaction.Commit();
            return guid;
        }

        /// <summary>
        /// Rounding to six places lets factored sums such as 1.35 × 30 compare exactly with the
        /// expected literals.
        /// </summary>
        private static double[] Values(LineGraph graph) { return graph.Points.Select(p => Math.Round(p.V, 6)).ToArray(); }

        [Fact]
        public void HostStartsTheApplicationAndRegistersItsService()
        {
            // An empty script only starts the host and its applications.
            string output = HostRunner.Run("");
            Assert.Contains("service registered: ResultsBuilderService", output);
            Assert.Contains("started Results Builder: Succeeded", output);
        }

        private static ResultsStatus StatusIn(string path, Guid guid)
        {
            // The saved file is opened as a new document, so the status comes from what was
            // stored.
            return ResultsAccess.CreateResultsAccess(Open(path)).GetResultsPackage(guid).GetResultsStatus();
        }

        [Fact]
        public void ChangingALoadInTheHostMarksThePackageOutOfDateAndOtherChangesDoNot()
        {
            Document doc = OpenModel();
            Guid guid = WritePackage(doc);
            string model = TempFile("frame.json"), slabChanged = TempFile("slab.json"), loadChanged = TempFile("load.json");
            doc.SaveAs(model);

            // The slab's thickness changes first and is saved. Then the point load's Fz changes
            // and is saved to a second file.
            string output = HostRunner.Run("open " + model + "\nset 7 Thickness 0.3\nsave " + slabChanged + "\nset 6 Fz -12\nsave " + loadChanged);
            Assert.Contains("set Fz of element 6", output);
            // Changing the slab leaves the package up to date, but changing the load marks it
            // outdated.
            Assert.Equal(ResultsStatus.Updated, StatusIn(slabChanged, guid));
            Assert.Equal(ResultsStatus.Outdated, StatusIn(loadChanged, guid));
        }

        [Fact]
        public void StoredPackageReadsBackGraphsCombinationExtremesAndEnvelope()
        {
            Document doc = OpenModel();
            Guid guid = WritePackage(doc);

            // A fresh access reads the package from storage.
            ResultsPackage package = ResultsAccess.CreateResultsAccess(doc).GetResultsPackage(guid);
            Assert.Equal("Static", package.Name);
            // Only the beam and the slab have results. They are sorted because the order is not
            // fixed.
            Assert.Equal(new[] { Beam, Slab }, package.ElementIds.OrderBy(e => e.IntegerValue));
            Assert.Equal(ResultsStatus.Updated, package.GetResultsStatus());

            IList<LineGraph> graphs = package.GetLineGraphs(new[] { Beam }, new[] { DL, LL, ULS }, new[] { LinearResultType.FX });
            Assert.Equal(new[] { 10.0, 20, 30 }, Values(graphs.Single(g => g.LoadId == DL)));
            Assert.Equal(new[] { 0.0, 2, 4 }, graphs.Single(g => g.LoadId == DL).Points.Select(p => Math.Round(p.U, 6)));
            // ULS is 1.35 DL + 1.5 LL at each point: 13.5 - 6 = 7.5, 27 + 0 = 27, and 40.5 + 12 =
            // 52.5.
            Assert.Equal(new[] { 7.5, 27, 52.5 }, Values(graphs.Single(g => g.LoadId == ULS)));

            // The extremes over both cases are -4 (LL at the first point) and 30 (DL at the last).
            Assert.True(package.GetLineGraphsExtremes(new[] { DL, LL }, new[] { LinearResultType.FX }, out double min, out double max));
            Assert.Equal(-4, min, 6);
            Assert.Equal(30, max, 6);

            // ENV's components at the first point are 10, 13.5 and -6, and at the last point 30,
            // 40.5 and 12.
            LineGraphEnvelope envelope = package.GetLineGraphsEnvelopes(new[] { Beam }, new[] { ENV }, new[] { LinearResultType.FX }).Single();
            // Here BottomPoints hold the largest factored value at each point, all from DL × 1.35,
            // and TopPoints hold the smallest, all from LL × 1.5.
            Assert.Equal(new[] { 13.5, 27, 40.5 }, envelope.BottomPoints.Select(p => Math.Round(p.V, 6)));
            Assert.Equal(new[] { -6.0, 0, 12 }, envelope.TopPoints.Select(p => Math.Round(p.V, 6)));

            IList<SurfaceGraph> surfaces = package.GetSurfaceGraphs(new[] { Slab }, new[] { DL, LL }, new[] { SurfaceResultType.MXX });
            Assert.Equal(new[] { -1.0, 0, 5 }, surfaces.Single(g => g.LoadId == LL).Values.Select(v => Math.Round(v, 6)));
            Assert.Equal(new[] { 1.0, 2, 3 }, surfaces.Single(g => g.LoadId == DL).Values.Select(v => Math.Round(v, 6)));
            // Written as MXX, read back by its other spelling.
            surfaces = package.GetSurfaceGraphs(new[] { Slab }, new[] { DL }, new[] { "Mxx" }, new SurfaceGraphParameters());
            Assert.Equal(new[] { 1.0, 2, 3 }, surfaces.Single().Values.Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void SurfaceResultsReadInATurnedFrameAreTheTensorTurnedIntoIt()
        {
            Document doc = OpenModel();
            Guid guid = Guid.NewGuid();
            var transaction = new Transaction(doc);
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(guid, "Slab", UnitsSystem.Metric, ResultsPackageTypes.Static);
            // The membrane measurements are added on top of the usual beam and slab ones.
            AddBeamAndSlabResults(builder);
            // The membrane forces, of which each spelling (NXX or Fxx, ...) is one result.
            foreach (string name in new[] { "NXX", "NYY", "NXY" })
                builder.AddMeasurement(name, MeasurementResultType.Surface, SpecTypeId.LinearMoment, UnitTypeId.NewtonMetersPerMeter, MeasurementDependencyType.LoadCaseDependent);
            builder.SetValues(Slab, DL, "NXX", MeasurementResultType.Surface, new[] { 1.0, 2, 3 });
            builder.SetValues(Slab, DL, "NYY", MeasurementResultType.Surface, new[] { 7.0, 8, 9 });
            builder.SetValues(Slab, DL, "NXY", MeasurementResultType.Surface, new[] { 0.5, -1, 2 });
            builder.Finish();
            transaction.Commit();

            // X turned onto global Y: XX and YY swap, XY changes sign.
            Transform turned = Transform.Identity;
            turned.BasisX = XYZ.BasisY;
            turned.BasisZ = XYZ.BasisZ;
            IList<SurfaceGraph> surfaces = ResultsAccess.CreateResultsAccess(doc).GetResultsPackage(guid).GetSurfaceGraphs(
                new[] { Slab }, new[] { DL }, new[] { SurfaceResultType.NXX, SurfaceResultType.NXY }, new SurfaceGraphParameters(UnitsSystem.Unknown, turned));
            // For a quarter turn, the new XX is the old YY, 7, 8, 9. The new XY is minus the old
            // XY, -0.5, 1, -2.
            Assert.Equal(new[] { 7.0, 8, 9 }, surfaces.Single(g => g.ResultType == SurfaceResultType.NXX).Values.Select(v => Math.Round(v, 6)));
            Assert.Equal(new[] { -0.5, 1, -2 }, surfaces.Single(g => g.ResultType == SurfaceResultType.NXY).Values.Select(v => Math.Round(v, 6)));
        }
        [Fact]
        public void NodeResultsOfACombinationAreTheFactoredSumOfItsCases()
        {
            Document doc = OpenModel();
            Guid guid = Guid.NewGuid();
            var transaction = new Transaction(doc);
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(guid, "Nodes", UnitsSystem.Metric, ResultsPackageTypes.Static);
            // These nodal coordinates use the XN, YN and ZN names. The beam gets two nodes, at x =
            // 0 and 4.
            foreach (string axis in new[] { "XN", "YN", "ZN" })
                builder.AddMeasurement(axis, MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
            builder.AddMeasurement("MXX", MeasurementResultType.Surface, SpecTypeId.LinearMoment, UnitTypeId.NewtonMetersPerMeter, MeasurementDependencyType.LoadCaseDependent);
            // FX is a VectorBar measurement here, with two values for the beam's two nodes.
            builder.AddMeasurement("FX", MeasurementResultType.VectorBar, SpecTypeId.Force, UnitTypeId.Newtons, MeasurementDependencyType.LoadCaseDependent);
            foreach (var load in new[] { DL, LL })
            {
                builder.SetValues(Slab, load, "XN", MeasurementResultType.Domain, new[] { 0.0, 1, 0 });
                builder.SetValues(Slab, load, "YN", MeasurementResultType.Domain, new[] { 0.0, 0, 1 });
                builder.SetValues(Slab, load, "ZN", MeasurementResultType.Domain, new[] { 0.0, 0, 0 });
                builder.SetValues(Beam, load, "XN", MeasurementResultType.Domain, new[] { 0.0, 4 });
            }
            builder.SetValues(Slab, DL, "MXX", MeasurementResultType.Surface, new[] { 1.0, 2, 3 });
            builder.SetValues(Slab, LL, "MXX", MeasurementResultType.Surface, new[] { -1.0, 0, 5 });
            builder.SetValues(Beam, DL, "FX", MeasurementResultType.VectorBar, new[] { 10.0, 30 });
            builder.SetValues(Beam, LL, "FX", MeasurementResultType.VectorBar, new[] { -4.0, 8 });
            builder.Finish();
            transaction.Commit();

            // ULS = 1.35 DL + 1.5 LL: one result a node, under the combination.
            ResultsPackage package = ResultsAccess.CreateResultsAccess(doc).GetResultsPackage(guid);
            IList<SurfaceNodeResult> surface = package.GetSurfaceNodeResults(new[] { Slab }, new[] { ULS }, new[] { SurfaceResultType.MXX });
            // MXX under ULS at each node: 1.35 × 1 - 1.5 = -0.15, 1.35 × 2 + 0 = 2.7, and 1.35 × 3
            // + 1.5 × 5 = 11.55.
            Assert.Equal(new[] { -0.15, 2.7, 11.55 }, surface.Select(r => Math.Round(r.Value, 6)));
            Assert.All(surface, r => Assert.Equal(ULS, r.LoadId));
            // FX under ULS at the beam's nodes: 1.35 × 10 - 1.5 × 4 = 7.5 and 1.35 × 30 + 1.5 × 8
            // = 52.5.
            Assert.Equal(new[] { 7.5, 52.5 }, package.GetBarNodeResults(new[] { Beam }, new[] { ULS }, new[] { LinearResultType.FX }).Select(r => Math.Round(r.Value, 6)));
        }

        [Fact]
        public void UpdateNeedsThePasswordAndKeepsTheStoredLoadCases()
        {
            Document doc = OpenModel();
            ResultsAccess access = ResultsAccess.CreateResultsAccess(doc);
            Guid guid = Guid.NewGuid();
            var transaction = new Transaction(doc);
            transaction.Start();
            // The last argument sets the password that later updates must give.
            ResultsPackageBuilder builder = access.CreateResultsPackage(guid, "Locked", UnitsSystem.Metric, ResultsPackageTypes.Static, "pw");
            builder.AddMeasurement("X", MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
            builder.AddMeasurement("FX", MeasurementResultType.Bar, SpecTypeId.Force, UnitTypeId.Newtons, MeasurementDependencyType.LoadCaseDependent);
            builder.SetValues(Beam, DL, "X", MeasurementResultType.Domain, new[] { 0.0, 4 });
            builder.SetValues(Beam, DL, "FX", MeasurementResultType.Bar, new[] { 1.0, 2 });
            builder.Finish();

            // Creating a second package under the same GUID is refused, as is updating with the
            // wrong password.
            Assert.Throws<ArgumentException>(() => access.CreateResultsPackage(guid, "Again", UnitsSystem.Metric, ResultsPackageTypes.Static));
            Assert.Throws<ArgumentException>(() => access.UpdateResultsPackage(guid, "wrong"));
            // The update builder adds LL results. DL's values, written before it, stay in the
            // package.
            builder = access.UpdateResultsPackage(guid, "pw");
            builder.SetValues(Beam, LL, "X", MeasurementResultType.Domain, new[] { 0.0, 4 });
            builder.SetValues(Beam, LL, "FX", MeasurementResultType.Bar, new[] { 3.0, 4 });
            builder.Finish();
            transaction.Commit();

            ResultsPackage package = ResultsAccess.CreateResultsAccess(doc).GetResultsPackage(guid);
            Assert.Equal(new[] { DL, LL }, package.LoadCaseIds.OrderBy(l => l.IntegerValue));
            IList<LineGraph> graphs = package.GetLineGraphs(new[] { Beam }, new[] { DL, LL }, new[] { LinearResultType.FX });
            Assert.Equal(new[] { 1.0, 2 }, Values(graphs.Single(g => g.LoadId == DL)));
            Assert.Equal(new[] { 3.0, 4 }, Values(graphs.Single(g => g.LoadId == LL)));
        }

        [Fact]
        public void DeletingAPackageClearsItsStorageAndUnknownPackagesThrow()
        {
            Document doc = OpenModel();
            Guid guid = WritePackage(doc);
            ResultsAccess access = ResultsAccess.CreateResultsAccess(doc);
            var deleted = new List<Guid>();
            // PackagesDeleted is static, so the handler is removed in finally to keep it from
            // hearing other facts' deletions.
            EventHandler<PackagesDeletedEventArgs> handler = (sender, e) => deleted.AddRange(e.DeletedPackages);
            ResultsAccess.PackagesDeleted += handler;
            try
            {
                access.DeleteResultsPackage(guid);
            }
            finally
            {
                ResultsAccess.PackagesDeleted -= handler;
            }
            Assert.Equal(new[] { guid }, deleted);
            // Deleting the package removes its DataStorage element.
            Assert.Empty(doc.Elements.OfType<Autodesk.Revit.DB.ExtensibleStorage.DataStorage>());
            Assert.Null(ResultsAccess.CreateResultsAccess(doc).GetResultsPackage(guid));
            // A second delete of the same GUID throws. After the delete, GetResultsPackage for it
            // returns null.
            Assert.Throws<ArgumentException>(() => access.DeleteResultsPackage(guid));
        }

        [Fact]
        public void ResultsOfAnElementMissingFromTheDocumentAreRefused()
        {
            Document doc = OpenModel();
            // No transaction is opened here, and Finish fails before anything is stored.
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(Guid.NewGuid(), "Stale", UnitsSystem.Metric, ResultsPackageTypes.Static);
            builder.AddMeasurement("X", MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
            // Element 99 is not in Model.
            builder.SetValues(new ElementId(99), DL, "X", MeasurementResultType.Domain, new[] { 0.0, 1 });
            Assert.Throws<ArgumentException>(() => builder.Finish());
            Assert.Empty(doc.Elements.OfType<Autodesk.Revit.DB.ExtensibleStorage.DataStorage>());
        }

        /// <summary>A provider of one static package that another add-in would register; it answers synchronously only,
        /// or (Later) asynchronously only, from the thread that its base class starts.</summary>
        internal class TestProvider : ResultsProviderBase
        {
            /// <summary>
            /// Each instance gets its own GUID, which also appears in its name, so several
            /// providers can be registered side by side.
            /// </summary>
            private readonly Guid guid = Guid.NewGuid();

            /// <summary>
            /// Whoever registers the provider sets Descriptor, and OnGet hands it back.
            /// </summary>
            public ResultsPackageDescriptor Descriptor;
            public bool Later;

            public override Guid GUID => guid;
            public override string Name => "Test provider " + guid;
            public override string VendorId => "TEST";
            public override string VendorDescription => "Test results";

            public override List<ResultsPackageDescriptor> Get(Autodesk.Revit.DB.ResultsBuilder.RemoteResults.GetType type, Document document, ControlType controlType = ControlType.Sync)
            {
                // The call is forwarded to the base class only for the matching mode: Async when
                // Later is set, Sync otherwise. Any other call returns null.
                return controlType == (Later ? ControlType.Async : ControlType.Sync) ? base.Get(type, document, controlType) : null;
            }

            public override List<ResultsPackageDescriptor> OnGet(Autodesk.Revit.DB.ResultsBuilder.RemoteResults.GetType type, Document document, ControlType controlType = ControlType.Sync)
            {
                return new List<ResultsPackageDescriptor> { Descriptor };
            }

            public override void OnLoad(ICollection<ResultsPackage> packages, Document document, ControlType controlType = ControlType.Sync)
            {
                foreach (ResultsPackage package in packages)
                {
                    // The provider fills each package with the same beam data used for stored
                    // packages, so its reads can be checked against the same numbers.
                    ResultsPackageBuilder builder = RemoteResultsAccess.CreateRemoteResultsAccess(document).CreateResultsPackageBuilder(package);
                    builder.AddMeasurement("X", MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
                    builder.AddMeasurement("FX", MeasurementResultType.Bar, SpecTypeId.Force, UnitTypeId.Newtons, MeasurementDependencyType.LoadCaseDependent);
                    builder.SetValues(Beam, DL, "X", MeasurementResultType.Domain, new[] { 0.0, 2, 4 });
                    builder.SetValues(Beam, DL, "FX", MeasurementResultType.Bar, new[] { 10.0, 20, 30 });
                    builder.SetValues(Beam, LL, "X", MeasurementResultType.Domain, new[] { 0.0, 2, 4 });
                    builder.SetValues(Beam, LL, "FX", MeasurementResultType.Bar, new[] { -4.0, 0, 8 });
                    builder.Finish();
                }
            }

            /// <summary>
            /// All data is written in OnLoad, so queries have nothing more to fetch.
            /// </summary>
            public override void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads, ICollection<LinearResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync) { }
            public override void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads, ICollection<string> resultsNames, Document document, ControlType controlType = ControlType.Sync) { }
            public override void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads, ICollection<SurfaceResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync) { }
            public override void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads, ICollection<NodeResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync) { }
            public override object OnAction(ProviderAction action, object actionObject = null) { return null; }

            /// <summary>
            /// This exposes the protected raise so that ReportCommand can announce a new package.
            /// </summary>
            public void Report(ResultsChangedEventArgs arguments) { RaiseResultsPackageChanged(arguments); }
        }

        /// <summary>
        /// The converted package keeps this GUID, which is how
        /// ConvertingAProviderPackageStoresItWhenTheHostIsIdle finds it in the saved file.
        /// </summary>
        internal static readonly Guid RemoteGuid = new Guid("8d5b0a7e-3f1c-4b8e-9a55-2c1e7d4f6b90");

        /// <summary>Another vendor's add-in, started by the host from a manifest in the HOST_ADDINS folder: it registers
        /// the test provider and prints what the results builder tells its listeners.</summary>
        public class ProviderAddIn : IExternalDBApplication
        {
            /// <summary>
            /// The provider is static so that the commands, loaded from the same assembly, reach
            /// the instance the add-in registered.
            /// </summary>
            internal static readonly TestProvider Provider = new TestProvider();

            public ExternalDBApplicationResult OnStartup(Autodesk.Revit.ApplicationServices.ControlledApplication application)
            {
                // The descriptor is set before registration so that the provider has something to
                // offer from the start.
                Provider.Descriptor = new ResultsPackageDescriptor(Provider, "Remote", RemoteGuid, "remote-1", UnitsSystem.Metric);
                ResultsProvidersManager.Register(Provider);
                // The tests look for these lines in the host's output: the action and then the
                // package names.
                RemoteResultsAccess.ResultsDescriptorsChanged += (sender, e) => Console.WriteLine("descriptors " + e.Action + ": " + string.Join(", ", e.Descriptors.Select(d => d.PackageName)));
                return ExternalDBApplicationResult.Succeeded;
            }

            public ExternalDBApplicationResult OnShutdown(Autodesk.Revit.ApplicationServices.ControlledApplication application) { return ExternalDBApplicationResult.Succeeded; }
        }

        /// <summary>A second vendor's add-in: its provider offers the package "Later" from a thread of its own.</summary>
        public class LaterProviderAddIn : IExternalDBApplication
        {
            public ExternalDBApplicationResult OnStartup(Autodesk.Revit.ApplicationServices.ControlledApplication application)
            {
                // This provider answers only asynchronously, so its package is not offered on the
                // first synchronous listing.
                var provider = new TestProvider { Later = true };
                provider.Descriptor = new ResultsPackageDescriptor(provider, "Later", Guid.NewGuid(), "remote-3", UnitsSystem.Metric);
                ResultsProvidersManager.Register(provider);
                return ExternalDBApplicationResult.Succeeded;
            }

            public ExternalDBApplicationResult OnShutdown(Autodesk.Revit.ApplicationServices.ControlledApplication application) { return ExternalDBApplicationResult.Succeeded; }
        }

        /// <summary>Names the packages that the providers offer for the active document, then gives a provider's own
        /// thread a second to report.</summary>
        public class OfferedCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                // The names are sorted so that the expected message, such as "Later, Remote", does
                // not depend on provider order.
                message = string.Join(", ", RemoteResultsAccess.CreateRemoteResultsAccess(commandData.Application.ActiveUIDocument.Document).ResultsDescriptors.Select(d => d.PackageName).OrderBy(n => n));
                System.Threading.Thread.Sleep(1000);
                return Result.Succeeded;
            }
        }

        /// <summary>The provider has a new package for the active document and reports it.</summary>
        public class ReportCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                var modal = new ResultsPackageDescriptor(ProviderAddIn.Provider, "Modal", Guid.NewGuid(), "remote-2", UnitsSystem.Metric);
                // The Added event names the active document and carries one new descriptor, Modal.
                ProviderAddIn.Provider.Report(new ResultsChangedEventArgs(ChangedAction.Added) { Provider = ProviderAddIn.Provider, Descriptors = new List<ResultsPackageDescriptor> { modal }, Document = commandData.Application.ActiveUIDocument.Document });
                return Result.Succeeded;
            }
        }

        /// <summary>Adds a point load to the active document.</summary>
        public class AddLoadCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;
                var transaction = new Transaction(doc);
                transaction.Start();
                // Adding a load inside a committed transaction is the change that marks the
                // provider's packages out of date.
                doc.AddElement(new Autodesk.Revit.DB.Structure.PointLoad { Name = "P2" });
                transaction.Commit();
                return Result.Succeeded;
            }
        }

        /// <summary>Converts the provider's package into one stored in the active document.</summary>
        public class ConvertCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;
                RemoteResultsAccess access = RemoteResultsAccess.CreateRemoteResultsAccess(doc);
                // This selects the descriptor offered by the static test provider.
                access.ConvertToLocalPackage(access.ResultsDescriptors.Single(d => d.Provider == ProviderAddIn.Provider));
                // Counting storage right after the call gives "0 stored" in the test, because the
                // package is written only once the host is idle.
                message = doc.Elements.OfType<Autodesk.Revit.DB.ExtensibleStorage.DataStorage>().Count() + " stored";
                return Result.Succeeded;
            }
        }

        /// <summary>Runs the host on the model with the provider's add-in (and the later one's) and the commands.</summary>
        private static string RunWithProvider(string commands, bool later = false)
        {
            // The commands and add-ins are loaded from the test assembly itself, Tests.dll in the
            // host's bin folder.
            string folder = TempFile("addins"), model = TempFile("frame.json"), tests = Path.Combine(HostRunner.BinFolder, "Tests.dll");
            Directory.CreateDirectory(folder);
            File.WriteAllText(model, Model);
            // Each manifest entry names the assembly, the class and a Text. Text is the name the
            // host prints ("started Test provider") and runs ("run Report").
            Func<string, Type, string, string> addIn = (kind, type, text) => "<AddIn Type=\"" + kind + "\"><Assembly>" + tests + "</Assembly><FullClassName>" + type.FullName + "</FullClassName><Text>" + text + "</Text></AddIn>";
            // The later provider's entry is added only when asked for.
            File.WriteAllText(Path.Combine(folder, "Provider.addin"), "<AddIns>" + addIn("DBApplication", typeof(ProviderAddIn), "Test provider")
                + (later ? addIn("DBApplication", typeof(LaterProviderAddIn), "Later provider") : "") + addIn("Command", typeof(OfferedCommand), "Offered")
                + addIn("Command", typeof(ReportCommand), "Report") + addIn("Command", typeof(ConvertCommand), "Convert") + addIn("Command", typeof(AddLoadCommand), "AddLoad") + "</AddIns>");
            // HOST_ADDINS points the host at the folder holding this manifest.
            return HostRunner.Run("open " + model + "\n" + commands, new Dictionary<string, string> { ["HOST_ADDINS"] = folder });
        }

        [Fact]
        public void AProviderReportingNewResultsReachesListenersWhenTheHostIsIdle()
        {
            string output = RunWithProvider("run Report\nidle");
            Assert.Contains("started Test provider: Succeeded", output);
            // Added is printed after the command has succeeded, so the listeners run when the host
            // goes idle, not inside the command.
            int reported = output.IndexOf("Report: Succeeded"), added = output.IndexOf("descriptors Added: Modal");
            Assert.True(reported >= 0 && added > reported, output);
        }

        [Fact]
        public void AProviderReportingFromItsOwnThreadReachesTheDocumentWhenTheHostIsIdle()
        {
            string output = RunWithProvider("run Offered\nidle\nrun Offered", later: true);
            // The first listing ends at "Remote\n", so it holds Remote alone. Later is added
            // afterwards and appears in the second listing.
            int before = output.IndexOf("Offered: Succeeded Remote\n"), added = output.IndexOf("descriptors Added: Later"), after = output.IndexOf("Offered: Succeeded Later, Remote");
            Assert.True(before >= 0 && added > before && after > added, output);
        }

        [Fact]
        public void AddingALoadToADocumentWithoutPackagesMarksTheProvidersPackagesOutOfDate()
        {
            // The provider's package is listed, then a load is added.
            Assert.Contains("descriptors Changed: Remote", RunWithProvider("run Offered\nrun AddLoad"));
        }

        [Fact]
        public void ConvertingAProviderPackageStoresItWhenTheHostIsIdle()
        {
            string saved = TempFile("converted.json");
            string output = RunWithProvider("run Convert\nidle\nsave " + saved);
            // The command reports nothing stored, and the Changed event for Remote follows only
            // after idle.
            int converted = output.IndexOf("Convert: Succeeded 0 stored"), changed = output.IndexOf("descriptors Changed: Remote");
            Assert.True(converted >= 0 && changed > converted, output);

            // The package is read from the saved file. It is now a stored package that keeps the
            // provider's LL values.
            ResultsPackage package = ResultsAccess.CreateResultsAccess(Open(saved)).GetResultsPackage(RemoteGuid);
            Assert.False(package.IsProviderPackage);
            Assert.Equal(new[] { -4.0, 0, 8 }, Values(package.GetLineGraphs(new[] { Beam }, new[] { LL }, new[] { LinearResultType.FX }).Single()));
        }

        [Fact]
        public void ARegisteredProviderHandsInAPackageThatLoadsAndReadsLikeAStoredOne()
        {
            Document doc = OpenModel();
            var provider = new TestProvider();
            provider.Descriptor = new ResultsPackageDescriptor(provider, "Remote", Guid.NewGuid(), "remote-1", UnitsSystem.Metric);
            ResultsProvidersManager.Register(provider);
            try
            {
                // Registering the same provider a second time throws.
                Assert.Throws<ArgumentException>(() => ResultsProvidersManager.Register(provider));
                RemoteResultsAccess access = RemoteResultsAccess.CreateRemoteResultsAccess(doc);
                ResultsPackageDescriptor descriptor = access.ResultsDescriptors.Single(d => d.Provider == provider);

                // Creating the package loads it through OnLoad, and the descriptor's state becomes
                // Loaded.
                ResultsPackage package = access.CreateResultsPackage(descriptor);
                Assert.True(package.IsProviderPackage);
                Assert.Equal(ResultsPackageState.Loaded, descriptor.State);
                Assert.Equal("TEST", package.VendorId);
                IList<LineGraph> graphs = package.GetLineGraphs(new[] { Beam }, new[] { LL, ULS }, new[] { LinearResultType.FX });
                Assert.Equal(new[] { -4.0, 0, 8 }, Values(graphs.Single(g => g.LoadId == LL)));
                // ULS is computed from the provider's data just as from stored data: 7.5, 27,
                // 52.5.
                Assert.Equal(new[] { 7.5, 27, 52.5 }, Values(graphs.Single(g => g.LoadId == ULS)));
            }
            finally
            {
                // The providers manager is shared by every fact, so unregistering in finally keeps
                // this provider from showing up in other facts' listings.
                ResultsProvidersManager.UnRegister(provider);
            }
        }
    }
}
