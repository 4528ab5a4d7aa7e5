using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Class object for grid tree text box cell: a text cell of a grid tree row that is not edited like the text
/// box cell of an ordinary data grid view; it may be painted without the selection highlight.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeTextBoxCell : DataGridViewTextBoxCell, IGridTreeCell
	{
		/// <summary>
		/// Owner grid tree row and column of this cell.
		/// </summary>
		protected GridTreeRow MyGridTreeRow;
		protected GridTreeColumn MyGridTreeColumn;

		/// <summary>
		/// Whether the cell is painted as not selected even when it is selected.
		/// </summary>
		public bool NoSelectionHighlight
		{
			get;
			set;
		}

		/// <summary>
		/// A cell of no row and column, as the grid makes a column's template cell.
		/// </summary>
		public GridTreeTextBoxCell() : this(null, null)
		{
		}

		public GridTreeTextBoxCell(GridTreeRow row, GridTreeColumn column)
		{
			MyGridTreeRow = row;
			MyGridTreeColumn = column;
			NoSelectionHighlight = true;
		}

		/// <summary>
		/// A cell of no row and column, with no value.
		/// </summary>
		public static GridTreeTextBoxCell Empty()
		{
			return new GridTreeTextBoxCell();
		}

		public GridTreeRow OwningGridTreeRow()
		{
			return MyGridTreeRow;
		}

		public GridTreeColumn OwningGridTreeColumn()
		{
			return MyGridTreeColumn;
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			if (NoSelectionHighlight)
			{
				cellState &= ~DataGridViewElementStates.Selected;
			}
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
				cellStyle, advancedBorderStyle, paintParts);
		}
	};
}
