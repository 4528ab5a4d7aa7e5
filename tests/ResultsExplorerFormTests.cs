// Part 004: the explorer's dialog (AvfSelectResultForm) as the host stand-in opens it from the explorer's command:
// its layout rules and the status of its results, driven through test commands (loaded from this assembly through
// HOST_ADDINS) that press its buttons as a user would and print what it shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace Tests
{
    public class ResultsExplorerFormTests
    {
        private static Form Dialog() { return System.Windows.Forms.Application.OpenForms["AvfSelectResultForm"]; }

        private static T Find<T>(string name) where T : Control { return (T)Dialog().Controls.Find(name, true).Single(); }

        /// <summary>Prints the grid's visible columns, the narrow-mode button's text and the dialog's width.</summary>
        public class ColumnsCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                DataGridView grid = Find<DataGridView>("gridTreeView");
                Console.WriteLine("columns " + string.Join(", ", grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name))
                    + "; button " + Find<Button>("btnNarrowMode").Text + "; width " + Dialog().ClientSize.Width);
                return Result.Succeeded;
            }
        }

        public class NarrowCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) { Find<Button>("btnNarrowMode").PerformClick(); return Result.Succeeded; }
        }

        public class CloseCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) { Find<Button>("btnCancel").PerformClick(); return Result.Succeeded; }
        }

        /// <summary>Prints the status bar's text and whether the information panel shows, with its text.</summary>
        public class StatusCommand : IExternalCommand
        {
            public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
            {
                Console.WriteLine("status " + Find<StatusStrip>("statusMain").Items["lblStatus"].Text + "; info " + (Find<Panel>("panelInfo").Visible ? Find<TextBox>("txtExclamation").Text.Replace(Environment.NewLine, " / ") : "hidden"));
                return Result.Succeeded;
            }
        }

        /// <summary>Runs the host on the column example (a static analysis's package of its bar), opens the explorer and
        /// runs the commands.</summary>
        private static string RunDialog(string commands)
        {
            string folder = Path.Combine(Path.GetTempPath(), "ref-" + Guid.NewGuid().ToString("N")), tests = Path.Combine(HostRunner.BinFolder, "Tests.dll");
            Directory.CreateDirectory(folder);
            Func<Type, string, string> command = (type, text) => "<AddIn Type=\"Command\"><Assembly>" + tests + "</Assembly><FullClassName>" + type.FullName + "</FullClassName><Text>" + text + "</Text></AddIn>";
            File.WriteAllText(Path.Combine(folder, "Form.addin"), "<AddIns>" + command(typeof(ColumnsCommand), "Columns") + command(typeof(NarrowCommand), "Narrow") + command(typeof(CloseCommand), "Close") + command(typeof(StatusCommand), "Status") + "</AddIns>");
            string model = Path.Combine(HostRunner.BinFolder, "..", "examples", "results", "column.json");
            string output = "";
            // This machine's X server now and then refuses a new connection; the host then runs again.
            for (int attempt = 0; attempt < 3 && (attempt == 0 || output.Contains("Could not open display")); attempt++)
                output = HostRunner.Run("open " + model + "\nrun Results Explorer\nidle\nidle\n" + commands, new Dictionary<string, string> { ["HOST_ADDINS"] = folder });
            return output;
        }

        [Fact]
        public void APackageOutOfDateShowsInTheStatusBarAndTheWideDialogExplainsIt()
        {
            // The column's category parameter changes: 019's updater marks the package out of date.
            string output = RunDialog("run Status\nset 1 -1001552 1\nidle\nidle\nrun Status\nrun Narrow\nidle\nrun Status");
            var lines = output.Split('\n').Where(l => l.StartsWith("status ")).ToList();
            Assert.Equal(new[] { "status Ready; info hidden", "status Results do not match the model; info hidden",
                "status Results do not match the model; info The results do not match the current model. / Run the analysis again to bring its results up to date." }, lines);
        }

        [Fact]
        public void TheDialogOpensNarrowWithTheResultColumnAndItsButtonWidensAndNarrowsIt()
        {
            string output = RunDialog("run Columns\nrun Narrow\nidle\nrun Columns\nrun Narrow\nidle\nrun Columns");
            var lines = output.Split('\n').Where(l => l.StartsWith("columns ")).ToList();
            Assert.Equal(3, lines.Count);
            Assert.StartsWith("columns Result; button >; width ", lines[0]);
            Assert.StartsWith("columns Result, Style, Units, Scale, Max, Min; button <; width 930", lines[1]);
            Assert.Equal(lines[0], lines[2]);
        }

        [Fact]
        public void ClosedWideTheDialogOpensWideAgain()
        {
            string output = RunDialog("run Narrow\nidle\nrun Close\nidle\nrun Results Explorer\nidle\nrun Columns");
            Assert.Contains("columns Result, Style, Units, Scale, Max, Min; button <; width 930", output);
        }
    }
}
