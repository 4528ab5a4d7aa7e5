using System;
using System.Windows.Forms;

/// <summary>
/// Class object for grid tree combo box cell (or simple combo box) a.k.a. list box. 
/// The grid tree combo box is inherited by WinForm data grid view combo box cell.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeComboBox : DataGridViewComboBoxCell, IGridTreeCell
	{
		/// <summary>
		/// Owner grid tree row and column of this cell.
		/// </summary>
		private GridTreeRow myGridTreeRow;
		private GridTreeColumn myGridTreeColumn;

		/// <summary>
		/// The combo box event that is triggered when value of combo box is changed. 
		/// </summary>
		public delegate void ChangeValueHandler(IGridTreeNodeObject nodeObject, GridTreeComboBox combo);
		public event ChangeValueHandler OnValueChanged = null;

		/// <summary>
		/// Constructor of GridTreeComboBox class.
		/// </summary>
		public GridTreeComboBox(GridTreeRow row, GridTreeColumn column)
		{
			myGridTreeRow = row;
			myGridTreeColumn = column;
		}

		/// <summary>
		/// Method that returns owner grid tree row of this cell.
		/// </summary>
		public GridTreeRow GetOwner()
		{
			return myGridTreeRow;
		}

		/// <summary>
		/// Method that is called when mouse button is pressed down over the cell.
		/// Method select cells after multiple selection.
		/// </summary>
		protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
		{
			// A press on a cell that is already part of a multi-cell selection sets KeepSelection
			// on the grid, so the press keeps the other selected cells selected for the value
			// change.
			if (this.DataGridView.SelectedCells.Count > 1)
			{
				if (this.DataGridView.SelectedCells.Contains(this))
				{
					myGridTreeRow.Grid.KeepSelection = true;
				}
			};
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Method that is called value of combo box when is changed.
		/// Method executes the change.
		/// </summary>
		public void ValueChanged()
		{
			if (OnValueChanged != null)
			{
				OnValueChanged(myGridTreeRow.GetDataObject(), this);
			};

			// Only the current cell passes its value on. The cells it updates are not current, so
			// their own ValueChanged calls fire their events but pass nothing further, and the
			// change spreads one level only.
			if (this.DataGridView.CurrentCell == this)
			{
				foreach (DataGridViewCell cell in this.DataGridView.SelectedCells)
				{
					if (cell.ColumnIndex == this.ColumnIndex)
					{
						if (cell != this)
						{
							GridTreeComboBox comboBox = (cell as GridTreeComboBox);
							if (comboBox != null)
							{
								// A value is copied only into combo boxes whose item list holds
								// it; other selected cells in the column keep their value.
								if (comboBox.Items.Contains(this.Value))
								{
									// Set new value to other selected grid cells of the column and execute their value change. 
									comboBox.Value = this.Value;
									comboBox.ValueChanged();
								};
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Method that returns owner grid tree row of this cell.
		/// </summary>
		public GridTreeRow OwningGridTreeRow()
		{
			return myGridTreeRow;
		}

		/// <summary>
		/// Method that returns owner grid tree column of this cell.
		/// </summary>
		public GridTreeColumn OwningGridTreeColumn()
		{
			return myGridTreeColumn;
		}
	};
}
