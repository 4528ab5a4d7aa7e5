// Part 024: the content mapper's control on its module: the source -> destination grid, its filters, the
// destination chosen through the regional settings' content dialog, and the catalogue control of the databases.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.REX.Framework;
using REX.ContentGenerator.Families;
using REX.DContentMapperLT.Main;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the content mapper control as a user would. Each test builds a module with a
    /// temporary database file and three source sections, of which only HEA100 is mapped. It then
    /// hosts the mapper on a shown form and finds its inner controls by name. The tests check that
    /// the mapped and unmapped radio buttons and the name box filter the grid rows, that a
    /// destination picked in the modal content dialog is written back to the module's map list, and
    /// that databases added in the catalogue reach the module's manager while removals change only
    /// the list box.
    /// </summary>
    public class ContentMapperTests
    {
        /// <summary>A module mapping three sections, one of them mapped, onto a database file of three sections.</summary>
        private static Extension NewModule(out string database)
        {
            // A unique file in the temp folder keeps parallel runs from sharing a database; each
            // test deletes it at the end.
            database = Path.Combine(Path.GetTempPath(), "sections-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(database, new[] { "HE 100 A", "IPE 200", "IPE 300" });
            var module = new Extension(new REXSystem());
            // The manager must know the database before a mapper is created, because the content
            // dialog and the catalogue list are filled from it.
            module.Factory.Manager.SetDatabases(ECategoryType.Section, new List<string> { database });
            // The list is taken from the module's data and filled in place, so the mapper created
            // later sees these three entries.
            List<MapElement> mappings = module.Data.GetMapElemList(ECategoryType.Section);
            mappings.Add(new MapElement("HEA100") { DestElement = new REXElement("HE 100 A") });
            mappings.Add(new MapElement("IPE200"));
            mappings.Add(new MapElement("IPE300"));
            return module;
        }

        private static T Find<T>(Control control, string name) where T : Control
        {
            // Searches the whole control tree; Single makes the test fail if the name is missing
            // or used twice.
            return (T)control.Controls.Find(name, true).Single();
        }

        private static string[] ShownSources(DataGridView grid)
        {
            // Only visible rows count, because the filters hide rows rather than remove them;
            // column 0 holds the source name.
            return grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => (string)r.Cells[0].Value).ToArray();
        }

        [Fact]
        public void GridFiltersByMappingAndName()
        {
            string database;
            using (var form = new Form())
            {
                // The form must be shown so the mapper's controls are created and its grid rows
                // exist before the test reads them.
                Control mapper = NewModule(out database).CreateMapper(ECategoryType.Section);
                form.Controls.Add(mapper);
                form.Show();
                var grid = Find<DataGridView>(mapper, "dataGridView1");
                Assert.Equal("Name:", Find<Label>(mapper, "label1").Text);
                Assert.Equal(new[] { "Revit Element", "D Database Section" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(new[] { "HEA100", "IPE200", "IPE300" }, ShownSources(grid));
                // Unmapped sources show a placeholder text in the destination column instead of an
                // empty cell.
                Assert.Equal(new[] { "HE 100 A", "<deafult>", "<deafult>" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));

                Find<RadioButton>(mapper, "radio_mapped").Checked = true;
                Assert.Equal(new[] { "HEA100" }, ShownSources(grid));
                Find<RadioButton>(mapper, "radio_unmapped").Checked = true;
                Assert.Equal(new[] { "IPE200", "IPE300" }, ShownSources(grid));
                // The padded " 300 " still matches IPE300, so surrounding spaces in the filter do
                // not stop a match; the unmapped filter stays on.
                Find<TextBox>(mapper, "text_Filter").Text = " 300 ";
                Assert.Equal(new[] { "IPE300" }, ShownSources(grid));
                Find<RadioButton>(mapper, "radio_all").Checked = true;
                Find<TextBox>(mapper, "text_Filter").Text = "ipe";
                // Lower-case "ipe" hides every row under "all", so the name filter is
                // case-sensitive.
                Assert.Empty(ShownSources(grid));
            }
            File.Delete(database);
        }

        [Fact]
        public void DestinationChosenInTheContentDialogIsStored()
        {
            string database;
            Extension module = NewModule(out database);
            using (var form = new Form())
            {
                Control mapper = module.CreateMapper(ECategoryType.Section);
                form.Controls.Add(mapper);
                form.Show();
                var grid = Find<DataGridView>(mapper, "dataGridView1");
                Find<RadioButton>(mapper, "radio_unmapped").Checked = true;

                // The content dialog is modal: a timer picks "IPE 200" in it and presses OK.
                string catalogue = null;
                // The dialog opens inside the cell click and blocks the call until it closes, so
                // only a timer can reach it from the same thread.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // The content dialog is recognised by its listElements control; until it
                    // opens, each tick does nothing and the timer keeps running.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.Find("listElements", true).Length > 0);
                    if (dialog == null) return;
                    // Stopping first keeps a later tick from acting on the dialog again while it
                    // closes.
                    timer.Stop();
                    catalogue = dialog.Text;
                    Find<ListBox>(dialog, "listElements").SelectedItem = "IPE 200";
                    Find<Button>(dialog, "buttonOK").PerformClick();
                };
                timer.Start();
                // OnCellClick is protected, so reflection raises the click on column 1, row 1,
                // which is IPE200's destination cell, and this opens the dialog.
                typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 1) });
                timer.Dispose();

                Assert.Equal("Database sections", catalogue);
                // Row 1 of the grid and entry 1 of the map list are both IPE200, so the choice
                // went to the right entry.
                Assert.Equal("IPE 200", module.Data.GetMapElemList(ECategoryType.Section)[1].DestElement.Name);
                Assert.Equal("IPE 200", grid.Rows[1].Cells[1].Value);
                // With the unmapped filter still on, the newly mapped IPE200 drops out and only
                // IPE300 stays visible.
                Assert.Equal(new[] { "IPE300" }, ShownSources(grid));
            }
            File.Delete(database);
        }

        [Fact]
        public void DatabasesAddedInTheCatalogueReachTheModuleAndRemovalsDoNot()
        {
            string database;
            Extension module = NewModule(out database);
            using (var form = new Form())
            {
                Control mapper = module.CreateMapper(ECategoryType.Section);
                form.Controls.Add(mapper);
                form.Show();
                Find<TextBox>(mapper, "textDatabase").Text = "/data/Materials.txt";
                Find<Button>(mapper, "buttonAdd").PerformClick();
                // Add appends the typed path after the database already known to the manager.
                Assert.Equal(new[] { database, "/data/Materials.txt" }, module.Factory.Manager.GetDatabases(ECategoryType.Section));

                Find<ListBox>(mapper, "listDatabases").SelectedIndex = 0;
                Find<Button>(mapper, "buttonDelete").PerformClick();
                // Deleting the temp database leaves one entry, and the list shows it as its file
                // name without folder or extension.
                Assert.Equal(new[] { "Materials" }, Find<ListBox>(mapper, "listDatabases").Items.Cast<string>());
                // The manager still holds both paths, so a deletion in the catalogue changes only
                // the list box.
                Assert.Equal(2, module.Factory.Manager.GetDatabases(ECategoryType.Section).Count);
            }
            File.Delete(database);
        }
    }
}
