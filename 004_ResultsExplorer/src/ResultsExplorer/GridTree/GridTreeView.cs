using System.Windows.Forms;

/// <summary>
/// Class object for grid tree view: a WinForm data grid view whose rows form a tree under an invisible root
/// row; a row shows while all its parents are expanded.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeView : DataGridView
	{
		public GridTreeView()
		{
			Root = new GridTreeRow(this);
		}

		/// <summary>
		/// The invisible root row; the grid's top rows are its children.
		/// </summary>
		public GridTreeRow Root
		{
			get;
			private set;
		}

		/// <summary>
		/// While set, a click or key does not clear the selection of the other cells, so that a change
		/// reaches all the selected cells of a column.
		/// </summary>
		public bool KeepSelection
		{
			get;
			set;
		}

		/// <summary>
		/// Adds the row (already among its parent's children) to the grid, shown while its parents are
		/// expanded.
		/// </summary>
		public void Add(GridTreeRow row)
		{
			Rows.Add(row);
			row.Visible = row.IsVisible;
		}

		/// <summary>
		/// Lays the node cells out after the rows are added: each indents its text by its level and control;
		/// an empty grid shows no column headers.
		/// </summary>
		public void UpdateLayout(bool isEmpty)
		{
			ColumnHeadersVisible = !isEmpty;
			foreach (DataGridViewRow row in Rows)
			{
				GridTreeNode node = row.Cells.Count > 0 ? row.Cells[0] as GridTreeNode : null;
				if (node != null)
				{
					node.UpdateStyle();
				}
			}
			Invalidate();
		}

		/// <summary>
		/// A column's cells are grid tree text box cells unless it names another kind.
		/// </summary>
		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			if (e.Column.CellTemplate == null)
			{
				e.Column.CellTemplate = GridTreeTextBoxCell.Empty();
			}
			base.OnColumnAdded(e);
		}

		protected override void SetSelectedCellCore(int columnIndex, int rowIndex, bool selected)
		{
			if (KeepSelection && !selected)
			{
				return;
			}
			base.SetSelectedCellCore(columnIndex, rowIndex, selected);
		}
	};
}
