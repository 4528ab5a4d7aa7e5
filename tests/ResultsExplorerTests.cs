// Part 004: the results explorer, run by the host stand-in from its manifest on a document whose packages part 019
// wrote (test commands, loaded from this assembly through HOST_ADDINS, act on the open dialog as a user would); its
// results description (Sdx), read from a stored package, and the dialog's result tree (grid tree rows of the
// dialog's result entries).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI;
using ResultsExplorer.Dialog;
using ResultsExplorer.GridTree;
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

        /// <summary>Opens the model with a package of the beam's axial forces for DL and LL.</summary>
        private static ResultsPackage OpenModelWithPackage(out Document doc)
        {
            string path = Path.Combine(Path.GetTempPath(), "re-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, Model);
            doc = ResultsBuilderTests.Open(path);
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

        [Fact]
        public void HeaderReadFromAPackageLoadsAFoundationWithoutAnAnalyticalModelAsASurface()
        {
            // The frame with a foundation (5) that has no analytical model, its moment Mxx stored beside the beam's FX.
            string path = TempFile("footing.json");
            File.WriteAllText(path, Model.Remove(Model.Length - 2) + @", {""Id"": 5, ""Class"": ""FamilyInstance"", ""Name"": ""Footing"", ""Properties"": {""Category"": -2001300}}]}");
            Document doc = ResultsBuilderTests.Open(path);
            Guid guid = Guid.NewGuid();
            var transaction = new Transaction(doc);
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(guid, "Static", UnitsSystem.Metric, ResultsPackageTypes.Static);
            builder.AddMeasurement("FX", MeasurementResultType.BarIndRes, SpecTypeId.Force, UnitTypeId.Newtons, MeasurementDependencyType.LoadCaseDependent);
            builder.SetValues(Beam, DL, "FX", MeasurementResultType.BarIndRes, new[] { 10.0, 20, 30 });
            builder.AddMeasurement("MXX", MeasurementResultType.SurfaceIndRes, SpecTypeId.LinearMoment, UnitTypeId.NewtonMetersPerMeter, MeasurementDependencyType.LoadCaseDependent);
            builder.SetValues(new ElementId(5), DL, "MXX", MeasurementResultType.SurfaceIndRes, new[] { 1.0, 2, 3 });
            builder.Finish();
            transaction.Commit();
            SdxHeader header = SdxHeader.Create();
            header.ReadResultsBuilder(ResultsAccess.CreateResultsAccess(doc).GetResultsPackage(guid), doc);

            Assert.True(header.Element[5].Result.ContainsKey((int)SdxData.EPhysical.I_FRT_DETAILED_MXX));
            Assert.True(header.Element[1].Result.ContainsKey((int)SdxData.EPhysical.I_EVT_FORCE_BAR_MX));
        }

        /// <summary>Adds the entry's row under the parent as the dialog's form does: an excluding parent roots
        /// its group, whose leaves are radio buttons.</summary>
        private static GridTreeRow AddRow(GridTreeView grid, GridTreeRow parent, DialogGridTreeResult item)
        {
            var row = new GridTreeRow(item);
            if (item.IsExcludingParent)
            {
                row.IsExcluding = true;
                row.ExcludingRoot = row;
            }
            parent.Children.Add(row);
            var node = new GridTreeNode(row, (GridTreeColumn)grid.Columns[0]);
            node.Value = item.Text;
            row.Cells.Add(node);
            node.ControlMode = row.IsExcluding && row.ExcludingRoot != row
                ? (item.IsParent ? GridTreeNode.EControlMode.None : GridTreeNode.EControlMode.RadioButton)
                : GridTreeNode.EControlMode.CheckBox;
            grid.Add(row);
            foreach (DialogGridTreeResult child in item.Children) AddRow(grid, row, child);
            return row;
        }

        private static DialogGridTreeResult Entry(string text, params DialogGridTreeResult[] children) { return new DialogGridTreeResult(text, children); }

        [Fact]
        public void ResultTreeChecksChildrenWithTheirParentAndKeepsOneRadioButtonOfAGroup()
        {
            var grid = new GridTreeView();
            grid.Columns.Add(new GridTreeColumn());
            DialogGridTreeResult fx = Entry("Fx"), fy = Entry("Fy"), mxx = Entry("Mxx"), myy = Entry("Myy");
            DialogGridTreeResult surface = Entry("Surface", Entry("Moments", mxx, myy));
            surface.IsExcludingParent = true;
            GridTreeRow forces = AddRow(grid, grid.Root, Entry("Forces", fx, fy));
            GridTreeRow surfaceRow = AddRow(grid, grid.Root, surface);
            GridTreeNode Node(GridTreeRow row) => (GridTreeNode)row.Cells[0];

            // Children show once their parent is expanded.
            Assert.False(forces.Children[0].Visible);
            forces.Expand();
            Assert.True(forces.Children[0].Visible);

            forces.SetCheck(Node(forces), 0, true);
            Assert.True(fx.IsChecked && fy.IsChecked);
            GridTreeRow fxRow = forces.Children[0];
            fxRow.SetCheck(Node(fxRow), 0, true);
            Assert.False(fx.IsChecked);
            Assert.Equal(GridTreeNode.ECheckState.Undefined, forces.Checked());

            GridTreeRow mxxRow = surfaceRow.Children[0].Children[0], myyRow = surfaceRow.Children[0].Children[1];
            Assert.Equal(GridTreeNode.EControlMode.RadioButton, Node(mxxRow).ControlMode);
            mxxRow.SetCheck(Node(mxxRow), 0, true);
            myyRow.SetCheck(Node(myyRow), 0, true);
            Assert.False(mxx.IsChecked);
            Assert.True(myy.IsChecked);
            Assert.Same(myyRow, surfaceRow.ExcludingSelected);
        }

        // A column (1) standing on its analytical bar (8), 10 ft high, and two load cases.
        private const string ColumnModel = @"{""Title"": ""Column"", ""Elements"": [
            {""Id"": 1, ""Class"": ""FamilyInstance"", ""Name"": ""Column"", ""Properties"": {""Category"": -2001330, ""AnalyticalModel"": 8}},
            {""Id"": 2, ""Class"": ""LoadCase"", ""Name"": ""DL""},
            {""Id"": 3, ""Class"": ""LoadCase"", ""Name"": ""LL""},
            {""Id"": 4, ""Class"": ""LoadCombination"", ""Name"": ""ENV"", ""Properties"": {""Type"": ""Envelope"", ""Components"": [{""Id"": 2, ""Factor"": 1.0}, {""Id"": 3, ""Factor"": 1.5}]}},
            {""Id"": 8, ""Class"": ""AnalyticalModel"", ""Name"": ""Column bar"", ""Properties"": {""Category"": -2005202, ""Curve"": [0, 0, 0, 0, 0, 10]}}]}";

        internal static string TempFile(string name) { return Path.Combine(Path.GetTempPath(), "re-" + Guid.NewGuid().ToString("N") + "-" + name); }

        /// <summary>Writes a package "name" of a static analysis into the open document, through 019: the column's
        /// bar results "FX" (DL and LL) at three points along it ("X", in metres from its start), and the list of the
        /// analysis's bar results, "ForceMx" (the explorer's Mx); or another bar result, its values times the factor.</summary>
        private static void WriteColumnPackage(Document doc, string name, string result = "FX", string list = "ForceMx", double factor = 1)
        {
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(Guid.NewGuid(), name, UnitsSystem.Metric, ResultsPackageTypes.Static);
            var measurements = new[] { (Name: "X", Type: MeasurementResultType.Domain, Dl: new[] { 0.0, 1.524, 3.048 }, Ll: new[] { 0.0, 1.524, 3.048 }),
                (Name: result, Type: MeasurementResultType.BarIndRes, Dl: new[] { 10.0 * factor, 20 * factor, 30 * factor }, Ll: new[] { -4.0, 0, 8 }),
                (Name: list, Type: MeasurementResultType.LinearResults, Dl: new[] { 10.0, 20, 30 }, Ll: new[] { -4.0, 0, 8 }) };
            foreach (var measurement in measurements)
            {
                builder.AddMeasurement(measurement.Name, measurement.Type, measurement.Type == MeasurementResultType.Domain ? SpecTypeId.Custom : SpecTypeId.Force,
                    measurement.Type == MeasurementResultType.Domain ? UnitTypeId.Custom : UnitTypeId.Newtons, MeasurementDependencyType.LoadCaseDependent);
                builder.SetValues(new ElementId(1), new ElementId(2), measurement.Name, measurement.Type, measurement.Dl);
                builder.SetValues(new ElementId(1), new ElementId(3), measurement.Name, measurement.Type, measurement.Ll);
            }
            builder.Finish();
        }

        /// <summary>The column model file with its package "Static".</summary>
        private static string ColumnModelWithPackage(string result = "FX", string list = "ForceMx", double factor = 1)
        {
            string path = TempFile("column.json");
            File.WriteAllText(path, ColumnModel);
            Document doc = ResultsBuilderTests.Open(path);
            var transaction = new Transaction(doc);
            transaction.Start();
            WriteColumnPackage(doc, "Static", result, list, factor);
            transaction.Commit();
            doc.SaveAs(path);
            return path;
        }

        private static Form Dialog() { return System.Windows.Forms.Application.OpenForms["AvfSelectResultForm"]; }

        private static T Find<T>(string name) where T : Control { return (T)Dialog().Controls.Find(name, true).Single(); }

        private static IEnumerable<GridTreeRow> Rows(IEnumerable<GridTreeRow> rows)
        {
            return rows.SelectMany(r => new[] { r }.Concat(Rows(r.Children.Cast<GridTreeRow>())));
        }

        private static IEnumerable<GridTreeRow> Rows() { return Rows(Find<GridTreeView>("gridTreeView").Root.Children.Cast<GridTreeRow>()); }

        /// <summary>Prints the dialog's lists (the selected item marked) and its result rows with their extremes.</summary>
        public class ListCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                foreach (string combo in new[] { "cboModel", "cboAnalysis", "cboLoadCase" })
                {
                    ComboBox box = Find<ComboBox>(combo);
                    Console.WriteLine(combo + ": " + string.Join(", ", box.Items.Cast<object>().Select((item, i) => (i == box.SelectedIndex ? "*" : "") + item)));
                }
                foreach (GridTreeRow row in Rows())
                {
                    var result = (DialogGridTreeResult)row.GetDataObject();
                    Console.WriteLine("row " + result.Text + (result.IsPhysical ? " max " + result.MaxValue + " min " + result.MinValue : ""));
                }
                return Result.Succeeded;
            }
        }

        /// <summary>Checks (or, checked, unchecks) every result row that has no children, and presses Apply.</summary>
        public class ToggleAndApplyCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                foreach (GridTreeRow row in Rows().Where(r => r.Children.Count == 0).ToList())
                    row.SetCheck((GridTreeNode)row.Cells[0], 0, true);
                Find<Button>("btnOk").PerformClick();
                return Result.Succeeded;
            }
        }

        /// <summary>Prints what the active view shows of the results: each primitive's points and values.</summary>
        public class DrawnCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                SpatialFieldManager manager = SpatialFieldManager.GetSpatialFieldManager(commandData.Application.ActiveUIDocument.ActiveView);
                Console.WriteLine("primitives " + (manager == null ? 0 : manager.Primitives.Count));
                if (manager != null)
                    foreach (var primitive in manager.Primitives.Values)
                        foreach (var result in primitive.Results)
                        {
                            var parameters = result.Value.Key as FieldDomainPointsByParameter;
                            var values = result.Value.Value.Values;
                            Console.WriteLine("primitive on " + primitive.Reference?.ElementId + ": " + manager.GetResultSchema(result.Key).Name
                                + (parameters == null ? "" : " at " + string.Join(" ", parameters.Parameters.Select(p => Math.Round(p, 3))))
                                + (values == null ? "" : " values " + string.Join(" ", values.Select(v => Math.Round(v.Values[0], 6)))));
                        }
                return Result.Succeeded;
            }
        }

        /// <summary>Lets a second pass: the explorer looks every half second whether its downloads are done.</summary>
        public class WaitCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) { System.Threading.Thread.Sleep(1000); return Result.Succeeded; }
        }

        /// <summary>Prints the names of the document's analysis display styles and of the open windows.</summary>
        public class StylesAndWindowsCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Console.WriteLine("styles " + string.Join(", ", commandData.Application.ActiveUIDocument.Document.Elements.OfType<AnalysisDisplayStyle>().Select(e => e.Name)));
                Console.WriteLine("windows " + string.Join(", ", System.Windows.Forms.Application.OpenForms.Cast<Form>().Select(f => f.Name)));
                return Result.Succeeded;
            }
        }

        /// <summary>Chooses the last load case of the dialog's list (the envelope ENV), or, chosen, the first.</summary>
        public class EnvelopeCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                ComboBox box = Find<ComboBox>("cboLoadCase");
                box.SelectedIndex = box.SelectedIndex == box.Items.Count - 1 ? 0 : box.Items.Count - 1;
                return Result.Succeeded;
            }
        }

        public class ManagerCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) { Find<Button>("btnPackagesManager").PerformClick(); return Result.Succeeded; }
        }

        /// <summary>In the results manager's window, selects the package that is not selected, and explores it.</summary>
        public class ExploreCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Form manager = System.Windows.Forms.Application.OpenForms["MainForm"];
                var grid = (DataGridView)manager.Controls.Find("mainDataGridView", true).Single();
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r != grid.CurrentRow).Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                ((Button)manager.Controls.Find("exploreButton", true).Single()).PerformClick();
                return Result.Succeeded;
            }
        }

        public class HelpCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) { Find<Button>("btnHelp").PerformClick(); return Result.Succeeded; }
        }

        /// <summary>Another add-in writes a second package, "Modal", into the document while the dialog is open.</summary>
        public class AddPackageCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;
                var transaction = new Transaction(doc);
                transaction.Start();
                WriteColumnPackage(doc, "Modal");
                transaction.Commit();
                return Result.Succeeded;
            }
        }

        private static readonly string Idle = string.Concat(Enumerable.Repeat("idle\n", 6));

        /// <summary>The host idles while the explorer's downloads end and it draws (it looks every half second; twice
        /// over, for a machine under load).</summary>
        internal static readonly string IdleDrawing = Idle + "run Wait\n" + Idle + "run Wait\n" + Idle;

        /// <summary>Runs the host on the model, runs the commands before, opens the explorer, and runs the commands.</summary>
        internal static string RunExplorer(string model, string commands, string before = "")
        {
            string folder = TempFile("addins"), tests = Path.Combine(HostRunner.BinFolder, "Tests.dll");
            Directory.CreateDirectory(folder);
            Func<Type, string, string> command = (type, text) => "<AddIn Type=\"Command\"><Assembly>" + tests + "</Assembly><FullClassName>" + type.FullName + "</FullClassName><Text>" + text + "</Text></AddIn>";
            File.WriteAllText(Path.Combine(folder, "Explorer.addin"), "<AddIns>" + command(typeof(ListCommand), "List") + command(typeof(ToggleAndApplyCommand), "Apply")
                + command(typeof(DrawnCommand), "Drawn") + command(typeof(ManagerCommand), "Manager") + command(typeof(HelpCommand), "Help")
                + command(typeof(AddPackageCommand), "Add package") + command(typeof(WaitCommand), "Wait") + command(typeof(EnvelopeCommand), "Envelope") + command(typeof(StylesAndWindowsCommand), "Styles") + command(typeof(ExploreCommand), "Explore")
                + command(typeof(ResultsExplorerSurfaceTests.SlabPackageCommand), "Slab package") + command(typeof(ResultsExplorerSurfaceTests.SlabMxxPackageCommand), "Slab MXX package") + "</AddIns>");
            // This machine's X server now and then refuses a new connection; the host then runs again.
            string output = "";
            for (int attempt = 0; attempt < 3 && (attempt == 0 || output.Contains("Could not open display")); attempt++)
                output = HostRunner.Run("open " + model + "\n" + before + "run Results Explorer\n" + Idle + commands, new Dictionary<string, string> { ["HOST_ADDINS"] = folder });
            return output;
        }

        [Fact]
        public void OpeningTheDialogListsThePackageAndTheResultsOfItsFirstLoadCase()
        {
            string output = RunExplorer(ColumnModelWithPackage(), "run List");
            Assert.Contains("Results Explorer: Succeeded", output);
            // The package (stored in the document, it names no model or analysis) and its load cases, the first
            // selected; its bar's Mx under the bar results' moments, with its extremes for DL.
            Assert.Contains("cboModel: *\ncboAnalysis: *\ncboLoadCase: *DL, LL, ENV\n", output);
            Assert.Contains("row I_VG_RESULT_BAR\nrow I_UT_MOMENT\nrow I_EVT_FORCE_BAR_MX max 30 min 10\n", output);
        }

        [Fact]
        public void ApplyDrawsTheCheckedResultAlongTheBarInTheActiveView()
        {
            string output = RunExplorer(ColumnModelWithPackage(), "run Apply\n" + IdleDrawing + "run Drawn");
            // The bar's Mx for DL (10, 20, 30 N, shown in the host's imperial units, kips) at its start, middle and
            // end, on its analytical bar.
            Assert.Contains("primitives 1\nprimitive on 8: I_EVT_FORCE_BAR_MX at 0 5 10 values 0.002248 0.004496 0.006744\n", output);
        }

        [Fact]
        public void ABarStressIsDrawnDividedByAMillion()
        {
            string output = RunExplorer(ColumnModelWithPackage("SMAX", "StressMax", 1e6), "run Apply\n" + IdleDrawing + "run Drawn");
            // The bar's maximum stress (10, 20, 30 million, in the package's units) is shown divided by 10^6, then in the
            // host's units, as the bar's Mx is.
            Assert.Contains("primitive on 8: I_EVT_STRESS_BAR_SMAX at 0 5 10 values 0.002248 0.004496 0.006744\n", output);
        }

        [Fact]
        public void ChoosingAnEnvelopeListsItsExtremesAndApplyDrawsItAlongTheBar()
        {
            // ENV (DL, 1.5 LL) chosen, applied, then chosen again once its results have been downloaded.
            string output = RunExplorer(ColumnModelWithPackage(), "run Envelope\n" + Idle + "run Apply\n" + IdleDrawing + "run Envelope\n" + Idle + "run Envelope\n" + Idle + "run List\nrun Drawn");
            // The Mx's Max and Min rows with the envelope's extremes (the highest of its upper side, the lowest of its
            // lower side), and both sides drawn along the bar, the Max row's the highest (DL's 10, 20, 30), the Min row's
            // the lowest (LL's -4, 0, 8 times 1.5).
            Assert.Contains("cboLoadCase: DL, LL, *ENV\nrow I_VG_RESULT_BAR\nrow I_UT_MOMENT\nrow I_EVT_FORCE_BAR_MX\nrow Max max 30 min 0\nrow Min max 0 min -6\n", output);
            Assert.Contains("primitives 2\n", output);
            Assert.Matches("primitive on 8: Max .* at 0 5 10 values 10 20 30\n", output);
            Assert.Matches("primitive on 8: Min .* at 0 5 10 values -6 0 12\n", output);
        }

        [Fact]
        public void ApplyWithNothingCheckedClearsTheView()
        {
            string output = RunExplorer(ColumnModelWithPackage(), "run Apply\n" + IdleDrawing + "run Drawn\nrun Apply\n" + IdleDrawing + "run Drawn");
            Assert.Matches(@"primitives 1\n(.*\n)*primitives 0\n", output);
        }

        [Fact]
        public void OpeningTheDialogCreatesTheDisplayStylesInTheDocument()
        {
            string output = RunExplorer(ColumnModelWithPackage(), "run Styles");
            // Among them, the style of the bar's moments (as its Mx), and the colour map's.
            string styles = output.Split('\n').Single(l => l.StartsWith("styles "));
            Assert.Contains("Diagram i_ut_moment", styles);
            Assert.Contains("Color map", styles);
        }

        [Fact]
        public void ThePackagesButtonOpensTheResultsManager()
        {
            string output = RunExplorer(ColumnModelWithPackage(), "run Manager\n" + Idle + "run Styles");
            Assert.Contains("windows AvfSelectResultForm, MainForm", output);
        }

        [Fact]
        public void APackageAddedWhileTheDialogIsOpenShowsInItsList()
        {
            string output = RunExplorer(ColumnModelWithPackage(), "run Add package\n" + Idle + "run List");
            Assert.Contains("cboAnalysis: *, \n", output.Substring(output.IndexOf("Add package: Succeeded")));
        }

        [Fact]
        public void ExploringAPackageInTheResultsManagerSelectsItInTheDialog()
        {
            string output = RunExplorer(ColumnModelWithPackage(), "run Add package\n" + Idle + "run List\nrun Manager\n" + Idle + "run Explore\n" + Idle + "run List");
            Assert.Contains("cboAnalysis: *, \n", output.Substring(output.IndexOf("Add package: Succeeded")));
            Assert.Contains("cboAnalysis: , *\n", output.Substring(output.IndexOf("Explore: Succeeded")));
        }

        [Fact]
        public void ExploringAPackageInTheResultsManagerOpensTheClosedDialogWithThePackageSelected()
        {
            // The manager lists the package added after it opened last: Explore picks it, the dialog's second.
            string output = RunExplorer(ColumnModelWithPackage(), "", "run Results Manager\n" + Idle + "run Add package\n" + Idle + "run Explore\n" + Idle + "run List\n");
            Assert.Contains("cboAnalysis: , *\n", output.Substring(output.IndexOf("Explore: Succeeded")));
        }

        [Fact]
        public void HelpPrintsTheDialogsTopic()
        {
            Assert.Contains("[help] ContextId RESULTS_EXPLORER_DIALOG", RunExplorer(ColumnModelWithPackage(), "run Help"));
        }
    }
}
