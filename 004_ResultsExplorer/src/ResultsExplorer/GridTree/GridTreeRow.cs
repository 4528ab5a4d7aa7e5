using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Class object for grid tree row: a row of the grid tree view that has a parent row and child rows, may be
/// expanded or collapsed, and shows one data object. Rows of an excluding group (radio buttons) share the
/// group's root row, which keeps the row selected in the group.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeRow : DataGridViewRow
	{
		/// <summary>
		/// The invisible root row of a grid (no data object, level -1).
		/// </summary>
		internal GridTreeRow(GridTreeView grid)
		{
			myGrid = grid;
			Children = new GridTreeRowList(this);
		}

		public GridTreeRow(IGridTreeNodeObject nodeObject)
		{
			MyNodeObject = nodeObject;
			Children = new GridTreeRowList(this);
		}

		private GridTreeView myGrid;

		public IGridTreeNodeObject MyNodeObject
		{
			get;
			private set;
		}

		public GridTreeRowList Children
		{
			get;
			private set;
		}

		public GridTreeRow Parent
		{
			get;
			internal set;
		}

		public bool IsRoot
		{
			get { return Parent == null; }
		}

		/// <summary>
		/// The grid of the row: that of its root.
		/// </summary>
		public GridTreeView Grid
		{
			get { return IsRoot ? myGrid : Parent.Grid; }
		}

		/// <summary>
		/// The root is at level -1, its children at level 0.
		/// </summary>
		public int Level
		{
			get { return IsRoot ? -1 : Parent.Level + 1; }
		}

		public bool IsParent
		{
			get { return MyNodeObject != null && MyNodeObject.IsParent; }
		}

		public bool IsFirst
		{
			get { return IsRoot || Parent.Children.IndexOf(this) == 0; }
		}

		public bool IsLast
		{
			get { return IsRoot || Parent.Children.IndexOf(this) == Parent.Children.Count - 1; }
		}

		public bool IsExpanded
		{
			get;
			private set;
		}

		/// <summary>
		/// Whether the row shows: the root's children do, the others while all their parents are expanded.
		/// </summary>
		public bool IsVisible
		{
			get { return IsRoot || Parent.IsRoot || (Parent.IsExpanded && Parent.IsVisible); }
		}

		public bool IsExcluding
		{
			get;
			set;
		}

		public GridTreeRow ExcludingRoot
		{
			get;
			set;
		}

		/// <summary>
		/// In an excluding group's root row: the row of the group that is checked.
		/// </summary>
		public GridTreeRow ExcludingSelected
		{
			get;
			set;
		}

		public IGridTreeNodeObject GetDataObject()
		{
			return MyNodeObject;
		}

		/// <summary>
		/// The row's node cell (its first cell), if any.
		/// </summary>
		private GridTreeNode NodeCell
		{
			get { return Cells.Count > 0 ? Cells[0] as GridTreeNode : null; }
		}

		/// <summary>
		/// The check state of the row's node cell; a row with no node cell counts as unchecked.
		/// </summary>
		public GridTreeNode.ECheckState Checked()
		{
			GridTreeNode node = NodeCell;
			return node == null ? GridTreeNode.ECheckState.Unchecked : node.Checked;
		}

		public void Expand()
		{
			IsExpanded = true;
			UpdateChildrenVisibility();
		}

		public void Collapse()
		{
			IsExpanded = false;
			UpdateChildrenVisibility();
		}

		private void UpdateChildrenVisibility()
		{
			foreach (GridTreeRow child in Children)
			{
				if (child.DataGridView != null)
				{
					child.Visible = child.IsVisible;
				}
				child.UpdateChildrenVisibility();
			}
		}

		/// <summary>
		/// Checks or unchecks the row through its node cell (toggling it when toggle is set): in an excluding
		/// group the row checked before is unchecked; the children take the row's state, and the parents
		/// become checked, unchecked or undefined after their children.
		/// </summary>
		public void SetCheck(GridTreeNode cell, int columnIndex, bool toggle)
		{
			if (cell == null || cell.ControlMode == GridTreeNode.EControlMode.None)
			{
				return;
			}
			if (cell.ControlMode == GridTreeNode.EControlMode.RadioButton)
			{
				// A radio button is only checked by a click; the group's other row is unchecked.
				if (cell.Checked == GridTreeNode.ECheckState.Checked)
				{
					return;
				}
				GridTreeRow root = ExcludingRoot;
				if (root != null && root.ExcludingSelected != null && root.ExcludingSelected != this)
				{
					root.ExcludingSelected.SetCheckState(GridTreeNode.ECheckState.Unchecked);
					root.ExcludingSelected.UpdateParentsCheckState();
				}
				if (root != null)
				{
					root.ExcludingSelected = this;
				}
				SetCheckState(GridTreeNode.ECheckState.Checked);
			}
			else
			{
				if (toggle)
				{
					cell.ChangeCheckState();
				}
				SetChildrenCheckState(cell.Checked);
			}
			UpdateParentsCheckState();
		}

		private void SetCheckState(GridTreeNode.ECheckState state)
		{
			GridTreeNode node = NodeCell;
			if (node != null)
			{
				node.ChangeCheckState(state);
			}
		}

		/// <summary>
		/// The children take the state, except in an excluding group, where a checked parent leaves its
		/// radio buttons as they are and an unchecked one unchecks them.
		/// </summary>
		private void SetChildrenCheckState(GridTreeNode.ECheckState state)
		{
			foreach (GridTreeRow child in Children)
			{
				GridTreeNode node = child.NodeCell;
				if (node == null || node.ControlMode == GridTreeNode.EControlMode.None)
				{
					child.SetChildrenCheckState(state);
					continue;
				}
				if (node.ControlMode == GridTreeNode.EControlMode.RadioButton)
				{
					if (state == GridTreeNode.ECheckState.Checked)
					{
						continue;
					}
					if (child.ExcludingRoot != null && child.ExcludingRoot.ExcludingSelected == child)
					{
						child.ExcludingRoot.ExcludingSelected = null;
					}
				}
				node.ChangeCheckState(state);
				child.SetChildrenCheckState(state);
			}
		}

		/// <summary>
		/// A parent with a check control is checked when all its children with one are, unchecked when none
		/// is, and undefined otherwise.
		/// </summary>
		private void UpdateParentsCheckState()
		{
			for (GridTreeRow row = Parent; row != null && !row.IsRoot; row = row.Parent)
			{
				GridTreeNode node = row.NodeCell;
				if (node == null || node.ControlMode == GridTreeNode.EControlMode.None)
				{
					continue;
				}
				int all = 0, checkedCount = 0, undefined = 0;
				foreach (GridTreeRow child in row.Children)
				{
					GridTreeNode childNode = child.NodeCell;
					if (childNode == null || childNode.ControlMode == GridTreeNode.EControlMode.None)
					{
						continue;
					}
					all++;
					if (childNode.Checked == GridTreeNode.ECheckState.Checked) checkedCount++;
					if (childNode.Checked == GridTreeNode.ECheckState.Undefined) undefined++;
				}
				if (all == 0)
				{
					continue;
				}
				node.ChangeCheckState(checkedCount == all ? GridTreeNode.ECheckState.Checked :
					(checkedCount == 0 && undefined == 0 ? GridTreeNode.ECheckState.Unchecked : GridTreeNode.ECheckState.Undefined));
			}
		}
	};

	/// <summary>
	/// The child rows of a grid tree row; an added row gets the row as its parent and joins the parent's
	/// excluding group.
	/// </summary>
	public class GridTreeRowList : List<GridTreeRow>
	{
		private readonly GridTreeRow owner;

		public GridTreeRowList(GridTreeRow owner)
		{
			this.owner = owner;
		}

		public new void Add(GridTreeRow row)
		{
			row.Parent = owner;
			if (owner.IsExcluding && row.ExcludingRoot == null)
			{
				row.IsExcluding = true;
				row.ExcludingRoot = owner.ExcludingRoot;
			}
			base.Add(row);
		}
	};
}
