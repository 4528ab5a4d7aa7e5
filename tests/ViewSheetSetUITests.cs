// Part 010: the view/sheet set dialog that the host's print flow opens. The dialog is WPF and cannot open under Mono:
// the host's print reaches it, and its view model, controller and name dialog are run here as the dialog runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Addin.ViewSheetSetUI.Controller;
using Autodesk.Revit.Addin.ViewSheetSetUI.Dialog;
using Autodesk.Revit.Addin.ViewSheetSetUI.Model;
using Autodesk.Revit.Addin.ViewSheetSetUI.ViewModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace Tests
{
    public class ViewSheetSetUITests
    {
        // Views of four types, a view template (not printable), and two sets: Plans (10) and Everything (11).
        private const string Model = @"{""Title"": ""Tower"", ""Elements"": [
            {""Id"": 1, ""Class"": ""View"", ""Name"": ""Level 2"", ""Properties"": {""ViewType"": ""FloorPlan""}},
            {""Id"": 2, ""Class"": ""View"", ""Name"": ""Level 1"", ""Properties"": {""ViewType"": ""FloorPlan""}},
            {""Id"": 3, ""Class"": ""View"", ""Name"": ""South"", ""Properties"": {""ViewType"": ""Elevation""}},
            {""Id"": 4, ""Class"": ""View3D"", ""Name"": ""{3D}""},
            {""Id"": 5, ""Class"": ""ViewSheet"", ""Name"": ""A101 - Plans""},
            {""Id"": 6, ""Class"": ""View"", ""Name"": ""Plan template"", ""Properties"": {""CanBePrinted"": false}},
            {""Id"": 10, ""Class"": ""ViewSheetSet"", ""Name"": ""Plans"", ""Properties"": {""Views"": ""2,1,5""}},
            {""Id"": 11, ""Class"": ""ViewSheetSet"", ""Name"": ""Everything"", ""Properties"": {""Views"": ""1,2,3,4,5""}}]}";

        private static Document OpenModel()
        {
            // A unique file per call keeps tests from sharing a model file.
            string path = Path.Combine(Path.GetTempPath(), "vss-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, Model);
            return Document.Open(path);
        }

        private static List<ViewSheetSet> Sets(Document doc)
        {
            // The sets come in the collector's order, which the assertions below take as document
            // order.
            return new FilteredElementCollector(doc).OfClass(typeof(ViewSheetSet)).Cast<ViewSheetSet>().ToList();
        }

        private static string[] Titles(IEnumerable<ViewEntity> views)
        {
            return views.Select(v => v.ViewTitle).ToArray();
        }

        [Fact]
        public void HostPrintOpensTheDialogOfTheActiveDocument()
        {
            // print with no document fails; after new, print reaches the dialog launcher.
            string output = HostRunner.Run("print\nnew\nprint");
            Assert.Contains("error: no document is open", output);
            // The launcher opens the WPF dialog, which Mono cannot load.
            Assert.Contains("error: Could not load file or assembly 'PresentationFramework", output);
        }

        [Fact]
        public void ListsPrintableViewsAndOpensOnTheDefaultSet()
        {
            var doc = OpenModel();
            var data = new ViewSheetSetUIData(doc);
            // Default set 10 is Plans, and the in-session set holds only view 4.
            data.SetDefaultViewSheetSetId(new ElementId(10));
            data.SetInSessionViewIds(new List<ElementId> { new ElementId(4) });
            var viewModel = new ViewSheetSetViewModel(doc, data);

            // By view type, then by title; the template cannot be printed.
            Assert.Equal(new[] { "Floor Plan: Level 1", "Floor Plan: Level 2", "Elevation: South", "3D View: {3D}", "Sheet: A101 - Plans" }, Titles(viewModel.PrintableViews));
            // Sets are sorted by name, and the in-session set takes its place by its own name.
            Assert.Equal(new[] { "Everything", "In-Session", "Plans" }, viewModel.ViewSheetSets.Select(s => s.Name));
            Assert.Equal(new[] { 4 }, viewModel.ViewSheetSets.Single(s => s.InSession).ViewIds);
            Assert.Equal("Plans", viewModel.CurrentViewSheetSetEntity.Name);
            // A set with views opens with its unchecked views hidden.
            Assert.True(viewModel.HideUnCheckedViews);
            // Plans holds 2,1,5, so exactly those three views are shown, with the floor plans
            // still ordered by title.
            Assert.Equal(new[] { "Floor Plan: Level 1", "Floor Plan: Level 2", "Sheet: A101 - Plans" }, Titles(viewModel.PrintableViews.Where(v => v.Visible)));
            Assert.Equal(3, viewModel.IncludeViewCountInCurrentView);
            // This is true because every shown view is included.
            Assert.True(viewModel.IncludeAllAnyNoneVisibleView);

            // Without a saved default the in-session set opens, with everything shown; a default that is gone falls
            // back to the first set by name.
            data.SetDefaultViewSheetSetId(ElementId.InvalidElementId);
            // A new view model reads the default again from the same data object.
            viewModel = new ViewSheetSetViewModel(doc, data);
            Assert.True(viewModel.CurrentViewSheetSetEntity.InSession);
            data.SetDefaultViewSheetSetId(new ElementId(99));
            // Id 99 names no element in the model.
            Assert.Equal("Everything", new ViewSheetSetViewModel(doc, data).CurrentViewSheetSetEntity.Name);
        }

        [Fact]
        public void FiltersSearchAndIncludesOnlyTheVisibleViews()
        {
            var doc = OpenModel();
            var data = new ViewSheetSetUIData(doc);
            data.SetDefaultViewSheetSetId(new ElementId(10));
            var viewModel = new ViewSheetSetViewModel(doc, data);
            // With all five views shown and three of them in the set, the header box becomes null.
            viewModel.HideUnCheckedViews = false;
            // Some views of the set are included: the header box is undetermined.
            Assert.Null(viewModel.IncludeAllAnyNoneVisibleView);

            // Unchecking 2D views hides both floor plans and the elevation, and the Filter text
            // then names no single kind of view.
            viewModel.ViewFilterItems.Single(f => f.ViewFilterType == ViewFilterType.Show2DViews).IsChecked = false;
            Assert.Equal(new[] { "3D View: {3D}", "Sheet: A101 - Plans" }, Titles(viewModel.PrintableViews.Where(v => v.Visible)));
            Assert.Equal("Multiselect", viewModel.Filter);
            viewModel.ShowSheets = false;
            // With sheets off as well, only 3D views remain, and the Filter text names them.
            Assert.Equal("3D Views", viewModel.Filter);
            viewModel.Show2DViews = true;
            viewModel.ShowSheets = true;

            // Every word, in any order, without case.
            viewModel.SearchString = "1 LEVEL";
            // Both words must match, and the Level 2 title contains no 1.
            Assert.Equal(new[] { "Floor Plan: Level 1" }, Titles(viewModel.PrintableViews.Where(v => v.Visible)));
            viewModel.SearchString = "level";
            // Excluding while the search shows only the floor plans removes views 1 and 2 from the
            // set, which leaves the sheet.
            viewModel.IncludeAllAnyNoneVisibleView = false;
            viewModel.SearchString = "";
            // Only the views the search showed left the set.
            Assert.Equal(new[] { 5 }, viewModel.CurrentViewSheetSetEntity.ViewIds);
            viewModel.IncludeAllAnyNoneVisibleView = true;
            // Including all appends the newly included views in list order after the sheet that
            // was already there.
            Assert.Equal(new[] { 5, 2, 1, 3, 4 }, viewModel.CurrentViewSheetSetEntity.ViewIds);
            Assert.Equal(5, viewModel.IncludeViewCountInCurrentView);
        }

        [Fact]
        public void SaveDeletesRenamesChangesAndCreatesSetsInOneTransaction()
        {
            var doc = OpenModel();
            var data = new ViewSheetSetUIData(doc);
            var viewModel = new ViewSheetSetViewModel(doc, data);
            var everything = viewModel.ViewSheetSets.OfType<ViewSheetSetEntity>().Single(s => s.Name == "Everything");
            var plans = viewModel.ViewSheetSets.OfType<ViewSheetSetEntity>().Single(s => s.Name == "Plans");

            // As the dialog does: delete Everything, rename Plans and drop its sheet, a new set takes the deleted name.
            var toDelete = new List<ViewSheetSetEntity> { everything };
            viewModel.ViewSheetSets.Remove(everything);
            plans.Name = "Floor plans";
            plans.ViewIds.Remove(5);
            // The new set takes the name of the set being deleted and keeps its views in the given
            // order 4,3.
            var created = new NewlyCreatedViewSheetSetEntity("Everything", new List<int> { 4, 3 });
            viewModel.ViewSheetSets.Add(created);
            viewModel.CurrentViewSheetSetEntity = created;

            // All steps run in one transaction, and a committed save empties the delete list.
            Assert.Equal(TransactionStatus.Committed, ViewSheetSetUtility.SaveViewSheetSets(doc, data, viewModel, toDelete));
            Assert.Empty(toDelete);
            Assert.Null(doc.GetElement(new ElementId(11)));
            var sets = Sets(doc);
            // The renamed set keeps its place before the new one.
            Assert.Equal(new[] { "Floor plans", "Everything" }, sets.Select(s => s.Name));
            // Views are stored as comma-separated ids in the set's order, so removing 5 from 2,1,5
            // leaves 2,1.
            Assert.Equal("2,1", sets[0].Properties["Views"]);
            Assert.Equal("4,3", sets[1].Properties["Views"]);
            // The new set replaces the one made in the dialog, stays current and becomes the default.
            var saved = Assert.IsType<ViewSheetSetEntity>(viewModel.CurrentViewSheetSetEntity);
            Assert.Same(sets[1], saved.ViewSheetSet);
            Assert.DoesNotContain(viewModel.ViewSheetSets, s => s is NewlyCreatedViewSheetSetEntity);
            // The saved current set becomes the default under its new element id.
            Assert.Equal(sets[1].Id, data.GetDefaultViewSheetSetId());

            // The in-session set as current clears the default.
            viewModel.CurrentViewSheetSetEntity = viewModel.ViewSheetSets.Single(s => s.InSession);
            // Nothing is deleted here; only the default changes.
            Assert.Equal(TransactionStatus.Committed, ViewSheetSetUtility.SaveViewSheetSets(doc, data, viewModel, new List<ViewSheetSetEntity>()));
            Assert.Equal(ElementId.InvalidElementId, data.GetDefaultViewSheetSetId());
        }

        [Fact]
        public void AFailedStepLeavesTheDocumentAsItWas()
        {
            var doc = OpenModel();
            var data = new ViewSheetSetUIData(doc);
            var viewModel = new ViewSheetSetViewModel(doc, data);
            var plans = viewModel.ViewSheetSets.OfType<ViewSheetSetEntity>().Single(s => s.Name == "Plans");
            var everything = viewModel.ViewSheetSets.OfType<ViewSheetSetEntity>().Single(s => s.Name == "Everything");
            viewModel.ViewSheetSets.Remove(plans);
            everything.Name = "All";
            // With a set named Bad:name in the list, the save reports Error, and the delete and
            // rename before it are undone too.
            viewModel.ViewSheetSets.Add(new NewlyCreatedViewSheetSetEntity("Bad:name", new List<int> { 1 }));

            var toDelete = new List<ViewSheetSetEntity> { plans };
            Assert.Equal(TransactionStatus.Error, ViewSheetSetUtility.SaveViewSheetSets(doc, data, viewModel, toDelete));
            Assert.Equal(new[] { "Plans", "Everything" }, Sets(doc).Select(s => s.Name));
            // The delete list keeps its entry when the save fails.
            Assert.Same(plans, Assert.Single(toDelete));
            Assert.Equal("2,1,5", Sets(doc)[0].Properties["Views"]);
            // The view model is not left suspended after the failure.
            Assert.False(viewModel.Suspended);
        }

        [Fact]
        public void NameDialogRefusesInvalidAndTakenNames()
        {
            var source = new NewlyCreatedViewSheetSetEntity("Plans", new List<int> { 1, 2 });
            // The list of taken names holds Plans, and the source set's views seed the dialog's
            // views.
            var dialog = new NewNameDlg("<Sheets in Set> 1", new List<string> { "Plans" }, false, source);
            var name = (TextBox)dialog.Controls["mTextBoxName"];
            var ok = (Button)dialog.Controls["mButtonOK"];
            bool stayedOpen = false;
            // The handler runs once the modal loop is up and makes two refused clicks. BeginInvoke
            // then defers the rest until those clicks are handled, so the check that the dialog is
            // still open comes before a valid name closes it with OK.
            dialog.Shown += (sender, e) =>
            {
                ok.PerformClick();
                // This name differs from Plans only by letter case and surrounding spaces.
                name.Text = " plans ";
                ok.PerformClick();
                dialog.BeginInvoke(new Action(() =>
                {
                    stayedOpen = dialog.Visible;
                    name.Text = "Sections";
                    ok.PerformClick();
                }));
            };
            var output = new StringWriter();
            var console = Console.Out;
            // The refusal messages go to Console, so the output is captured here and restored in
            // finally even if ShowDialog throws.
            Console.SetOut(output);
            DialogResult result;
            try { result = dialog.ShowDialog(); }
            finally { Console.SetOut(console); }

            Assert.Contains("[dialog] Invalid name.", output.ToString());
            Assert.Contains("[dialog] Sheet Sets with the same name already exist.", output.ToString());
            Assert.True(stayedOpen);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("Sections", dialog.NewName);
            Assert.Equal("Duplicate", dialog.Text);
            // A duplicate starts from a copy of the source set's views.
            Assert.Equal(new[] { 1, 2 }, dialog.ViewIds);
            // The dialog holds a separate list, so editing it leaves the source set's views alone.
            Assert.NotSame(source.ViewIds, dialog.ViewIds);
        }
    }
}
