/*
 * Shows, for one content category, a two-column grid that maps source items to destination items,
 * next to an embedded catalogue control for databases. The full constructor lays out the designer
 * controls, puts the catalogue control into panelRegional and wires up the filter radios and the
 * filter text box. SetDialog builds the grid columns once, reloads the rows from the extension's
 * data and then applies the filters. Clicking a destination cell opens a content dialog and writes
 * the chosen element back to the row's MapElement. m_GridBuilt is the state shared between grid
 * building and resizing.
 */
using REX.DContentMapperLT.Main;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ERegionalSettingsCatalogueControlColumnsType = Autodesk.REX.Framework.REXRegionalSettingsCatalogueControlColumnsType;
using ERegionalSettingsCatalogueControlOptionsType = Autodesk.REX.Framework.REXRegionalSettingsCatalogueControlOptionsType;
using IREXRegionalSettings2 = Autodesk.REX.Framework.IREXRegionalSettings2;
using IREXRegionalSettingsCatalogueControl = Autodesk.REX.Framework.IREXRegionalSettingsCatalogueControl;
using REXElement = Autodesk.REX.Framework.REXElement;
using REXRegionalSettingsCatalogueControlEvent = Autodesk.REX.Framework.REXRegionalSettingsCatalogueControlEvent;
using REXRegionalSettingsCatalogueControlEventArgs = Autodesk.REX.Framework.REXRegionalSettingsCatalogueControlEventArgs;

namespace REX.DContentMapperLT.Resources.Dialogs
{
    using ECategoryType = global::REX.ContentGenerator.Families.ECategoryType;

    internal partial class ControlMapper : REX.Common.REXExtensionControl
    {
        #region Fields

        /// <summary>
        /// Set only by AddDatabasesControl, which only the constructor taking an extension calls;
        /// InitDatabases and the catalogue event handler assume it is set.
        /// </summary>
        private IREXRegionalSettingsCatalogueControl RegionalSettingsCatalogueControlRef;

        private ECategoryType m_Category;

        /// <summary>
        /// Set once BuildDataGrid has added both columns; OnSizeChanged checks it so it never
        /// indexes Columns[0] or Columns[1] before they exist.
        /// </summary>
        protected bool m_GridBuilt;

        /// <summary>
        /// Grid_CellClick tests against ColumnDest; elsewhere cells are indexed by the literals 0
        /// and 1, which match these values.
        /// </summary>
        protected const Int32 ColumnSource = 0;
        protected const Int32 ColumnDest = 1;

        #endregion

        #region Properties

        public ECategoryType Category { get { return m_Category; } set { m_Category = value; } }

        protected DataGridView Grid { get { return dataGridView1; } }

        public DBManager Manager { get { return ThisMainExtension.Factory.Manager; } }

        internal Extension ThisMainExtension { get { return (Extension)ThisExtension; } }

        /// <summary>
        /// Looked up through the factory on every read, keyed by the current Category, so it
        /// follows any later change to Category.
        /// </summary>
        public REX.ContentGenerator.Map.REXContentMapCategorySettings Settings
        {
            get { return ThisMainExtension.Factory.Settings.GetSettings(Category); }
        }

        #endregion
        #region Constructor

        public ControlMapper(REX.Common.REXExtension ext, ECategoryType cat) : base(ext)
        {
            m_Category = cat;
            m_GridBuilt = false;
            // InitializeComponent must run first because AddDatabasesControl adds the catalogue
            // control to panelRegional, which it creates.
            InitializeComponent();

            this.AddDatabasesControl();

            // radio_all is checked before the handlers are attached, so this assignment does not
            // start filtering an empty grid.
            radio_all.Checked = true;
            radio_all.CheckedChanged += new EventHandler(radioFilter_CheckedChanged);
            radio_mapped.CheckedChanged += new EventHandler(radioFilter_CheckedChanged);
            radio_unmapped.CheckedChanged += new EventHandler(radioFilter_CheckedChanged);
            text_Filter.TextChanged += new EventHandler(text_Filter_TextChanged);            
        }

        public ControlMapper(ECategoryType cat) { m_Category = cat; InitializeComponent(); }

        public ControlMapper() { InitializeComponent(); }

        #endregion

        /// <summary>
        /// Does nothing while the category is hidden. Repeated calls keep the columns but refill
        /// and refilter every row.
        /// </summary>
        public virtual void SetDialog()
        {
            if (Settings.Visible)
            {
                BuildDataGrid();
                FillDataGrid();
                FilterDataGrid();
            }
        }

        public virtual void SetData() { }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (m_GridBuilt)
            {
                // The two columns share the width left after 20 pixels are set aside: a 420-pixel
                // grid gives (420 - 20) / 2 = 200 per column.
                int columnWidth = (Grid.Width - 20) / 2;
                Grid.Columns[0].Width = columnWidth;
                Grid.Columns[1].Width = columnWidth;
            }
        }

        private void BuildDataGrid()
        {
            // Keeps the columns and the CellClick subscription from being added twice; a second
            // subscription would open the content dialog twice per click.
            if (m_GridBuilt) return;

            String strSourceHeader;
            String strDestHeader;
            ThisMainExtension.Factory.GetHeaderText(out strSourceHeader, out strDestHeader);

            if (Grid != null)
            {
                Grid.Rows.Clear();
                Grid.Columns.Clear();

                int columnWidth = (Grid.Width - 20) / 2;

                DataGridViewTextBoxColumn sourceColumn = new DataGridViewTextBoxColumn();
                sourceColumn.HeaderText = strSourceHeader;
                sourceColumn.Width = columnWidth;
                sourceColumn.ReadOnly = true;
                Grid.Columns.Add(sourceColumn);

                DataGridViewButtonColumn destinationColumn = new DataGridViewButtonColumn();
                destinationColumn.HeaderText = strDestHeader;
                destinationColumn.Width = columnWidth;
                Grid.Columns.Add(destinationColumn);

                Grid.AllowUserToAddRows = false;
                Grid.AllowUserToDeleteRows = false;
                Grid.AllowUserToOrderColumns = false;
                Grid.RowHeadersVisible = false;

                Grid.CellClick += new DataGridViewCellEventHandler(Grid_CellClick);

                m_GridBuilt = true;
            }
        }

        private void FillDataGrid()
        {
            if (Grid != null)
            {
                // Clearing first means a repeated fill replaces the rows instead of appending
                // duplicates.
                Grid.Rows.Clear();

                foreach (MapElement mapElem in ThisMainExtension.Data.GetMapElemList(m_Category))
                {
                    Int32 idxRow = Grid.Rows.Add();
                    Grid.Rows[idxRow].Cells[0].Value = mapElem.GetSourceName();
                    Grid.Rows[idxRow].Cells[1].Value = mapElem.GetDestName();
                    // The row keeps its MapElement so a click can update the mapping behind the
                    // displayed text.
                    Grid.Rows[idxRow].Tag = mapElem;
                }
            }
        }

        private void FilterDataGrid()
        {
            for (int i = 0; i < Grid.RowCount; i++)
            {
                FilterDataGridRow(Grid.Rows[i]);
            }
        }

        private void FilterDataGridRow(DataGridViewRow row)
        {
            // Rows are judged on the displayed text. A destination equal to General.DefaultText
            // counts as unmapped.
            String strSource = row.Cells[0].FormattedValue.ToString();
            String strDestination = row.Cells[1].FormattedValue.ToString();
            // The trimmed filter is matched with String.Contains, which is case-sensitive: "Beam"
            // matches "Steel Beam" but not "steel beam". Blank text filters nothing.
            String strFilter = text_Filter.Text.Trim();
            Boolean show = true;

            // With radio_all checked neither test applies, so only the text filter can hide a row.
            if (radio_mapped.Checked && strDestination == General.DefaultText) { show = false; }
            if (radio_unmapped.Checked && strDestination != General.DefaultText) { show = false; }
            if (!String.IsNullOrEmpty(strFilter) && !strSource.Contains(strFilter)) { show = false; }
            row.Visible = show;
        }

        private void AddDatabasesControl()
        {
            IREXRegionalSettings2 iregionalSettings = base.ThisExtension.System.RegionalSettings.RegionalSettingsBase;
            RegionalSettingsCatalogueControlRef = iregionalSettings.NewControl;
            RegionalSettingsCatalogueControlRef.Event += new REXRegionalSettingsCatalogueControlEvent(RegionalSettingsCatalogueControlRef_Event);
            RegionalSettingsCatalogueControlRef.Catalogue = General.GetCategory(Category);

            RegionalSettingsCatalogueControlRef.Columns = ERegionalSettingsCatalogueControlColumnsType.NAME;
            // Options starts at NONE and AllowToAddDatabases replaces it with ADD, DELETE and
            // MODIFY. Only the IMPORT_EXPORT bit is then set or cleared, so the other bits are
            // kept.
            RegionalSettingsCatalogueControlRef.Options = ERegionalSettingsCatalogueControlOptionsType.NONE;

            if (Settings.AllowToAddDatabases)
            {
                RegionalSettingsCatalogueControlRef.Options = ERegionalSettingsCatalogueControlOptionsType.ADD | ERegionalSettingsCatalogueControlOptionsType.DELETE | ERegionalSettingsCatalogueControlOptionsType.MODIFY;
            }

            if (ThisMainExtension.Factory.AreUserDatabasesSupported())
            {
                RegionalSettingsCatalogueControlRef.Options |= ERegionalSettingsCatalogueControlOptionsType.IMPORT_EXPORT;
            }
            else
            {
                RegionalSettingsCatalogueControlRef.Options &= (~ERegionalSettingsCatalogueControlOptionsType.IMPORT_EXPORT);
            }

            // Setup runs after every property is assigned so the control is built from the final
            // catalogue, columns and options.
            RegionalSettingsCatalogueControlRef.Setup();

            System.Windows.Forms.Control ctrl = RegionalSettingsCatalogueControlRef.CatalogueControl as System.Windows.Forms.Control;
            panelRegional.Controls.Add(ctrl);
            // Filling the bordered panel lets the catalogue control resize along with it.
            ctrl.Dock = DockStyle.Fill;
        }

        public void InitDatabases(List<String> databases)
        {
            RegionalSettingsCatalogueControlRef.List = databases;
            // Setup is called again so the control shows the newly assigned list.
            RegionalSettingsCatalogueControlRef.Setup();
        }


        #region Events

        private void Grid_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == ColumnDest && e.RowIndex >= 0)
            {
                MapElement mapElem = Grid.Rows[e.RowIndex].Tag as MapElement;

                if (mapElem != null)
                {
                    // The current destination goes into the dialog, and whatever it returns
                    // becomes the new destination.
                    mapElem.DestElement = Manager.LoadContentDialog(Category, mapElem.DestElement);
                    Grid.Rows[e.RowIndex].Cells[1].Value = mapElem.GetDestName();
                    // Only this row is filtered again, so under the unmapped filter a row that has
                    // just been mapped disappears at once.
                    FilterDataGridRow(Grid.Rows[e.RowIndex]);
                }
            }
        }

        private void radioFilter_CheckedChanged(Object sender, EventArgs e) { FilterDataGrid(); }

        private void text_Filter_TextChanged(Object sender, EventArgs e) { FilterDataGrid(); }

        private void RegionalSettingsCatalogueControlRef_Event(Object sender, REXRegionalSettingsCatalogueControlEventArgs e)
        {
            // Only ADD and MODIFY events pass the control's current list to the factory; DELETE
            // and other events are ignored here.
            if(e.Type == REXRegionalSettingsCatalogueControlEventArgs.EventType.ADD || 
                e.Type == REXRegionalSettingsCatalogueControlEventArgs.EventType.MODIFY)
            {
                ThisMainExtension.Factory.ActualizeListOfDataBases(Category, RegionalSettingsCatalogueControlRef.List, this);
            }
        }



        #endregion

       
    }

}
