// Part 035: the results-package manager window, run by the host stand-in from its manifest on a document whose
// packages part 019 wrote; test commands (loaded from this assembly through HOST_ADDINS) act on the open window
// as a user would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI;
using Xunit;

namespace Tests
{
    public class ResultsManagerTests
    {
        // A beam (1) and a slab (7) with their analytical elements (8, 9), two load cases, a point load (6) and a 3D view
        // family type.
        private const string Model = @"{""Title"": ""Frame"", ""Elements"": [
            {""Id"": 1, ""Class"": ""FamilyInstance"", ""Name"": ""Beam"", ""Properties"": {""Category"": -2001320, ""AnalyticalModel"": 8}},
            {""Id"": 2, ""Class"": ""LoadCase"", ""Name"": ""DL""},
            {""Id"": 3, ""Class"": ""LoadCase"", ""Name"": ""LL""},
            {""Id"": 6, ""Class"": ""PointLoad"", ""Name"": ""P1"", ""Properties"": {""Fz"": -10.0}},
            {""Id"": 7, ""Class"": ""Floor"", ""Name"": ""Slab"", ""Properties"": {""Category"": -2000032, ""AnalyticalModel"": 9}},
            {""Id"": 8, ""Class"": ""AnalyticalModel"", ""Name"": ""Beam axis"", ""Properties"": {""Category"": -2009000}},
            {""Id"": 9, ""Class"": ""AnalyticalModel"", ""Name"": ""Slab surface"", ""Properties"": {""Category"": -2009001}},
            {""Id"": 10, ""Class"": ""ViewFamilyType"", ""Name"": ""3D View"", ""Properties"": {""ViewFamily"": ""ThreeDimensional""}}]}";

        private static string TempFile(string name) { return Path.Combine(Path.GetTempPath(), "rm-" + Guid.NewGuid().ToString("N") + "-" + name); }

        /// <summary>The model file with a Static package of the beam and a Gravity package of the slab, written through 019.</summary>
        private static string ModelWithTwoPackages()
        {
            string path = TempFile("frame.json");
            File.WriteAllText(path, Model);
            Document doc = ResultsBuilderTests.Open(path);
            var transaction = new Transaction(doc);
            transaction.Start();
            foreach (var package in new[] { (Type: ResultsPackageTypes.Static, Element: 1), (Type: ResultsPackageTypes.Gravity, Element: 7) })
            {
                System.Threading.Thread.Sleep(1000); // the window shows creation times to the second, the newest first
                ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(doc).CreateResultsPackage(Guid.NewGuid(), package.Type.ToString(), UnitsSystem.Metric, package.Type);
                builder.AddMeasurement("X", MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters, MeasurementDependencyType.LoadCaseDependent);
                builder.SetValues(new ElementId(package.Element), new ElementId(2), "X", MeasurementResultType.Domain, new[] { 0.0, 1 });
                builder.Finish();
            }
            transaction.Commit();
            doc.SaveAs(path);
            return path;
        }

        private static Form Window() { return System.Windows.Forms.Application.OpenForms["MainForm"]; }

        private static DataGridView Grid() { return (DataGridView)Window().Controls.Find("mainDataGridView", true).Single(); }

        private static void Press(string button) { ((Button)Window().Controls.Find(button, true).Single()).PerformClick(); }

        /// <summary>Prints the window's rows (their visible cells, the current row marked) and the preview's file.</summary>
        public class ListCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                foreach (DataGridViewRow row in Grid().Rows)
                    Console.WriteLine((row == Grid().CurrentRow ? "* " : "  ") + string.Join(" | ", row.Cells.Cast<DataGridViewCell>().Where(c => c.OwningColumn.Visible).Select(c => c.Value)));
                Console.WriteLine("preview " + ((PictureBox)Window().Controls.Find("previewPictureBox", true).Single()).ImageLocation);
                return Result.Succeeded;
            }
        }

        /// <summary>Removes the current row's package.</summary>
        public class RemoveCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) { Press("removeSelectedButton"); return Result.Succeeded; }
        }

        /// <summary>An explorer add-in hooks in and the user explores the current row's package; the explorer changes the
        /// slab and then fails.</summary>
        public class ExploreCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;
                ResultsManager.Command.ResultsExplorer = () =>
                {
                    Console.WriteLine("explorer runs");
                    doc.GetElement(new ElementId(7)).Properties["Explored"] = 1.0;
                    throw new InvalidOperationException("explorer failed");
                };
                ResultsManager.Command.SelectedResults += (sender, e) => Console.WriteLine("selected " + e.SelectedResultsGuid);
                Press("exploreButton");
                return Result.Succeeded;
            }
        }

        public class HelpCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) { Press("HelpButton"); return Result.Succeeded; }
        }

        /// <summary>Another add-in opens the manager on the document's Static package.</summary>
        public class PreselectCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Guid guid = RemoteResultsAccess.CreateRemoteResultsAccess(commandData.Application.ActiveUIDocument.Document).ResultsPackages.Single(p => p.ResultsPackageType == ResultsPackageTypes.Static).GUID;
                return new ResultsManager.Command().Execute(commandData, guid);
            }
        }

        /// <summary>Selects the provider's package (the row of type "All") and downloads it; the download runs on a thread
        /// of its own, which shows 100% and hands its end to the window a second later.</summary>
        public class DownloadCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                DataGridViewRow remote = Grid().Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ColType"].Value == "All");
                Grid().CurrentCell = remote.Cells["ColModel"];
                Press("downloadButton");
                for (int wait = 0; wait < 200 && (string)remote.Cells["ColLocation"].Value != "Downloading100%"; wait++) System.Threading.Thread.Sleep(100);
                System.Threading.Thread.Sleep(2000);
                return Result.Succeeded;
            }
        }

        /// <summary>Idle moments enough for the manager to run what it queued (one queued action each).</summary>
        private static readonly string Idle = string.Concat(Enumerable.Repeat("idle\n", 10));

        /// <summary>Runs the host on the model with the manager, the test commands and the given add-ins.</summary>
        private static string RunManager(string model, string commands, params Type[] applications)
        {
            string folder = TempFile("addins"), tests = Path.Combine(HostRunner.BinFolder, "Tests.dll");
            Directory.CreateDirectory(folder);
            Func<string, Type, string, string> addIn = (kind, type, text) => "<AddIn Type=\"" + kind + "\"><Assembly>" + tests + "</Assembly><FullClassName>" + type.FullName + "</FullClassName><Text>" + text + "</Text></AddIn>";
            File.WriteAllText(Path.Combine(folder, "Manager.addin"), "<AddIns>" + string.Concat(applications.Select(a => addIn("DBApplication", a, a.Name)))
                + addIn("Command", typeof(ListCommand), "List") + addIn("Command", typeof(RemoveCommand), "Remove") + addIn("Command", typeof(ExploreCommand), "Explore")
                + addIn("Command", typeof(HelpCommand), "Help") + addIn("Command", typeof(DownloadCommand), "Download")
                + addIn("Command", typeof(PreselectCommand), "Preselect") + addIn("Command", typeof(ResultsBuilderTests.OfferedCommand), "Offered") + "</AddIns>");
            // This machine's X server now and then refuses a new connection; the window's host then runs again.
            string output = "";
            for (int attempt = 0; attempt < 3 && (attempt == 0 || output.Contains("Could not open display")); attempt++)
                output = HostRunner.Run("open " + model + "\nrun Results Manager\n" + Idle + commands, new Dictionary<string, string> { ["HOST_ADDINS"] = folder });
            return output;
        }

        private static IList<ResultsPackage> PackagesIn(string path)
        {
            return RemoteResultsAccess.CreateRemoteResultsAccess(ResultsBuilderTests.Open(path)).ResultsPackages.ToList();
        }

        [Fact]
        public void TheWindowListsThePackagesAndPreviewsTheSelectedOnesElements()
        {
            string saved = TempFile("saved.json");
            string output = RunManager(ModelWithTwoPackages(), "run List\nrun Help\nsave " + saved + "\nrun Preselect\nrun List");
            Assert.Contains("Results Manager: Succeeded", output);
            Assert.Matches(@"\* +\| +\| Gravity \| [^|]+ \| Up to date \| +\| In Project \(1 KB\) *\n +\| +\| Static \| [^|]+ \| Up to date \| +\| In Project \(1 KB\)", output);
            Assert.Contains("[help] ContextId CONC_RESULTS_MANAGER_DIALOG", output);
            // Opened again on a given package, the window selects it.
            Assert.Matches(@"\* +\| +\| Static \|", output.Substring(output.IndexOf("Preselect: Succeeded")));

            // The preview: an isometric view that shows the slab's analytical element only, exported as a PNG.
            string preview = output.Split('\n').First(l => l.StartsWith("preview ")).Substring(8);
            Assert.EndsWith(" - 3D View - Results package.jpg", preview);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(preview).Take(4));
            Document doc = Document.Open(saved);
            View3D view = doc.Elements.OfType<View3D>().Single();
            Assert.Equal("Results package", view.Name);
            Assert.Equal(new[] { 9 }, new[] { 1, 7, 8, 9 }.Where(id => !doc.GetElement(new ElementId(id)).IsHidden(view)));
        }

        [Fact]
        public void ChangingALoadMarksEveryListedPackageOutOfDate()
        {
            string output = RunManager(ModelWithTwoPackages(), "set 6 Fz -12\nrun List");
            string list = output.Substring(output.IndexOf("set Fz of element 6"));
            Assert.Matches(@"\* +\| +\| Gravity \| [^|]+ \| Local version out of date \| +\| In Project \(1 KB\) *\n +\| +\| Static \| [^|]+ \| Local version out of date \|", list);
        }

        [Fact]
        public void RemovingAfterTheConfirmationDeletesTheSelectedPackageFromTheDocument()
        {
            string saved = TempFile("saved.json");
            string output = RunManager(ModelWithTwoPackages(), "run Remove\n" + Idle + "run List\nsave " + saved);
            Assert.Contains("[dialog] Warning\n[dialog] Are you sure you want to remove locally saved Results?", output);
            Assert.DoesNotContain("Gravity", output.Substring(output.IndexOf("Remove: Succeeded")));
            Assert.Equal(ResultsPackageTypes.Static, PackagesIn(saved).Single().ResultsPackageType);
        }

        [Fact]
        public void ExploringRaisesTheSelectionAndRunsTheExplorerInATransactionWhenTheHostIsIdle()
        {
            string saved = TempFile("saved.json");
            string output = RunManager(ModelWithTwoPackages(), "run Explore\n" + Idle + "save " + saved);
            int selected = output.IndexOf("selected "), explored = output.IndexOf("Explore: Succeeded"), runs = output.IndexOf("explorer runs");
            Assert.True(selected >= 0 && explored > selected && runs > explored, output);
            // The explorer failed: its change to the document is rolled back.
            Assert.False(Document.Open(saved).GetElement(new ElementId(7)).Properties.ContainsKey("Explored"));
        }

        /// <summary>The provider's package is listed as remote and downloads on a thread of its own; the host's idle
        /// stores it, and the row, at 100% for a second (the Offered command waits one), then shows it in the project.</summary>
        [Fact]
        public void DownloadingAProvidersPackageRunsOnItsOwnThreadAndStoresIt()
        {
            string saved = TempFile("saved.json");
            string output = RunManager(ModelWithTwoPackages(), "run List\nrun Download\nrun List\n" + Idle + "run Offered\n" + Idle + "run List\nsave " + saved, typeof(ResultsBuilderTests.ProviderAddIn));
            string[] lists = output.Split(new[] { "List: Succeeded" }, StringSplitOptions.None);
            Assert.True(System.Text.RegularExpressions.Regex.IsMatch(lists[0], @"\| +\| All \| [^|]+ \| Unknown \| +\| Remote \(0 KB\)")
                && lists[1].Contains("| Downloading") && lists[2].Contains("| In Project and Remote ("), output);
            Assert.False(PackagesIn(saved).Single(p => p.GUID == ResultsBuilderTests.RemoteGuid).IsProviderPackage);
        }
    }
}
