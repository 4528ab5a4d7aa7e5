using System;
using System.Windows.Forms;
using Autodesk.REX.Framework;
using REX.ContentGenerator.Families;
using REX.DContentMapperLT.Resources.Dialogs;
using REX.DContentMapperLT.Resources.Strings;

namespace REX.DContentMapperLT.Main
{
    /// <summary>
    /// The module's extension class, which the framework creates with its system and runs: a dialog with one
    /// mapper control a visible category.
    /// </summary>
    internal class Extension : REX.Common.REXExtension
    {
        public Extension(IREXSystem system) : base(system)
        {
            Data = new Data();
            Factory = new Factory(this);
        }

        public Factory Factory { get; }

        public Data Data { get; }

        /// <summary>
        /// The mapper control of a category, showing its databases and its mappings.
        /// </summary>
        public ControlMapper CreateMapper(ECategoryType category)
        {
            ControlMapper mapper = new ControlMapper(this, category);
            mapper.InitDatabases(Factory.Manager.GetDatabases(category));
            mapper.SetDialog();
            return mapper;
        }

        public override bool Run()
        {
            using (Form dialog = new Form { Text = Texts.REX_ModuleDescription, Width = 640, Height = 500 })
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (ECategoryType category in Enum.GetValues(typeof(ECategoryType)))
                {
                    if (!Factory.Settings.GetSettings(category).Visible) continue;
                    TabPage page = new TabPage(General.GetCategory(category));
                    ControlMapper mapper = CreateMapper(category);
                    mapper.Dock = DockStyle.Fill;
                    page.Controls.Add(mapper);
                    tabs.TabPages.Add(page);
                }
                dialog.Controls.Add(tabs);
                dialog.ShowDialog();
                return true;
            }
        }
    }
}
