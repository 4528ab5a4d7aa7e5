// Stand-in for the extension framework's regional settings: catalogues of databases (here a database is a text
// file, one element name a line), the catalogue control that lists a catalogue's databases and lets the user add,
// rename or remove them, and the content dialog that picks an element out of a list of databases.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.REX.Framework
{
    /// <summary>An element of a database, such as a section or a material.</summary>
    public class REXElement
    {
        public REXElement(string name) { Name = name; }

        public string Name { get; }
    }

    public interface IREXRegionalSettings2
    {
        IREXRegionalSettingsCatalogueControl NewControl { get; }

        REXElement ShowContentDialog(string catalogue, List<string> databases, REXElement current);
    }

    public class REXRegionalSettings : IREXRegionalSettings2
    {
        public IREXRegionalSettings2 RegionalSettingsBase { get { return this; } }

        public IREXRegionalSettingsCatalogueControl NewControl { get { return new REXRegionalSettingsCatalogueControl(); } }

        /// <summary>Lists the elements of the databases that exist; returns the one chosen, or current when cancelled.</summary>
        public REXElement ShowContentDialog(string catalogue, List<string> databases, REXElement current)
        {
            var list = new ListBox { Name = "listElements", Dock = DockStyle.Fill };
            list.Items.AddRange(databases.Where(File.Exists).SelectMany(File.ReadAllLines).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray());
            if (current != null) list.SelectedItem = current.Name;
            var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            using (var dialog = new Form { Text = catalogue, AcceptButton = ok, Width = 300, Height = 400 })
            {
                dialog.Controls.Add(list);
                dialog.Controls.Add(ok);
                if (dialog.ShowDialog() == DialogResult.OK && list.SelectedItem != null)
                    return new REXElement((string)list.SelectedItem);
                return current;
            }
        }
    }

    public enum REXRegionalSettingsCatalogueControlColumnsType
    {
        NAME = 1
    }

    [Flags]
    public enum REXRegionalSettingsCatalogueControlOptionsType
    {
        NONE = 0,
        ADD = 1,
        DELETE = 2,
        MODIFY = 4,
        IMPORT_EXPORT = 8
    }

    public delegate void REXRegionalSettingsCatalogueControlEvent(object sender, REXRegionalSettingsCatalogueControlEventArgs e);

    public class REXRegionalSettingsCatalogueControlEventArgs : EventArgs
    {
        public enum EventType { ADD, DELETE, MODIFY }

        public REXRegionalSettingsCatalogueControlEventArgs(EventType type) { Type = type; }

        public EventType Type { get; }
    }

    public interface IREXRegionalSettingsCatalogueControl
    {
        event REXRegionalSettingsCatalogueControlEvent Event;
        string Catalogue { get; set; }
        REXRegionalSettingsCatalogueControlColumnsType Columns { get; set; }
        REXRegionalSettingsCatalogueControlOptionsType Options { get; set; }
        List<string> List { get; set; }
        object CatalogueControl { get; }
        void Setup();
    }

    /// <summary>
    /// Lists the catalogue's databases by name; the name box and the Add, Rename and Remove buttons (shown as the
    /// options allow) change the list and raise the event. Import and export are not offered.
    /// </summary>
    public class REXRegionalSettingsCatalogueControl : UserControl, IREXRegionalSettingsCatalogueControl
    {
        private readonly Label title = new Label { Dock = DockStyle.Top };
        private readonly ListBox databases = new ListBox { Name = "listDatabases", Dock = DockStyle.Fill };
        private readonly TextBox name = new TextBox { Name = "textDatabase", Dock = DockStyle.Bottom };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };

        public REXRegionalSettingsCatalogueControl()
        {
            buttons.Controls.Add(NewButton("buttonAdd", "Add", REXRegionalSettingsCatalogueControlEventArgs.EventType.ADD, () => List.Add(name.Text)));
            buttons.Controls.Add(NewButton("buttonModify", "Rename", REXRegionalSettingsCatalogueControlEventArgs.EventType.MODIFY, () => List[databases.SelectedIndex] = name.Text));
            buttons.Controls.Add(NewButton("buttonDelete", "Remove", REXRegionalSettingsCatalogueControlEventArgs.EventType.DELETE, () => List.RemoveAt(databases.SelectedIndex)));
            Controls.Add(databases);
            Controls.Add(title);
            Controls.Add(name);
            Controls.Add(buttons);
        }

        public event REXRegionalSettingsCatalogueControlEvent Event;

        public string Catalogue { get; set; }

        public REXRegionalSettingsCatalogueControlColumnsType Columns { get; set; }

        public REXRegionalSettingsCatalogueControlOptionsType Options { get; set; }

        public List<string> List { get; set; } = new List<string>();

        public object CatalogueControl { get { return this; } }

        public void Setup()
        {
            title.Text = Catalogue;
            databases.Items.Clear();
            databases.Items.AddRange(List.Select(Path.GetFileNameWithoutExtension).ToArray());
            buttons.Controls["buttonAdd"].Visible = Options.HasFlag(REXRegionalSettingsCatalogueControlOptionsType.ADD);
            buttons.Controls["buttonModify"].Visible = Options.HasFlag(REXRegionalSettingsCatalogueControlOptionsType.MODIFY);
            buttons.Controls["buttonDelete"].Visible = Options.HasFlag(REXRegionalSettingsCatalogueControlOptionsType.DELETE);
        }

        private Button NewButton(string buttonName, string text, REXRegionalSettingsCatalogueControlEventArgs.EventType type, Action change)
        {
            var button = new Button { Name = buttonName, Text = text, AutoSize = true };
            button.Click += (s, e) =>
            {
                if (type != REXRegionalSettingsCatalogueControlEventArgs.EventType.ADD && databases.SelectedIndex < 0) return;
                change();
                Setup();
                Event?.Invoke(this, new REXRegionalSettingsCatalogueControlEventArgs(type));
            };
            return button;
        }
    }
}
