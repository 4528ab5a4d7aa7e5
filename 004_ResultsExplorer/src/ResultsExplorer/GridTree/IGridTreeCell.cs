/// <summary>
/// Interfaces of the grid tree: a cell that knows its row and column, a cell that shows a progress, and the
/// data object that a row shows.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public interface IGridTreeCell
	{
		GridTreeRow OwningGridTreeRow();

		GridTreeColumn OwningGridTreeColumn();
	};

	public interface IGridTreeProgressCell
	{
		void SetProgress(double percent);

		double GetProgress();
	};

	public interface IGridTreeNodeObject
	{
		/// <summary>
		/// Whether the object's row is checked (mirrored from its node cell).
		/// </summary>
		bool IsChecked { get; set; }

		/// <summary>
		/// Whether the object's row is a parent row (it has an expand/collapse glyph).
		/// </summary>
		bool IsParent { get; }
	};
}
