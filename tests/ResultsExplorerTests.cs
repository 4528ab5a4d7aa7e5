// Part 004: the results explorer. So far its results description (Sdx), read from a results package that 019
// stores in the document, and the dialog's result tree (grid tree rows of the dialog's result entries).
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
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
    }
}
