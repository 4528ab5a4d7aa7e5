using System.Windows.Forms;

/// <summary>
/// Class object for grid tree column. 
/// The grid tree column is inherited by grid tree grid which is a control derived of WinForm data grid view
/// and have tree view functionality. The grid tree column is also inherited by WinForm data grid view column
/// which is the base class for columns in WinForm data grid view.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeColumn : DataGridViewColumn
	{
		/// <summary>
		/// Constructor of GridTreeColumn class.
		/// </summary>
		public GridTreeColumn()
		{
		}

		/// <summary>
		/// Property that indicate if the column is visible i.e. if the DataGridViewColumn::Visible is true.
		/// </summary>
		internal bool IsVisible
		{
			// Reads only the base column's Visible flag; no other state of this column affects it.
			get
			{
				return base.Visible;
			}
		}
	};
}
