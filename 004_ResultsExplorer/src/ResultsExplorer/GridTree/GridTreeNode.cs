using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Class object for grid tree node cell. 
/// The grid tree cell is inherited by grid tree text box cell. A text box cell is grid tree cell that can 
/// contain text (string type), but it cannot be edited like the text box cell in ordinary data grid view.
/// In the node cell text can be drawn with special effects such as expanding/collapsing node child rows, 
/// checkbox or radiobutton controls or using cell as progress bar. 
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeNode : GridTreeTextBoxCell, IGridTreeProgressCell
	{

		/// <summary>
		/// Enumerator values that indicates check state of node cell. 
		/// </summary>
		public enum ECheckState { Checked, Unchecked, Undefined };
		
		/// <summary>
		/// Enumerator values that indicates control mode of node cell. The values are taken over from 
		/// GridTreeVisitor::ECheckFlag depending of between GridTreeVisitor::Selection, SelectionBox 
		/// and SelectionRadio.
		/// </summary>
		public enum EControlMode { None, CheckBox, RadioButton };


		/// <summary>
		/// Variables for rectangle areas that surroound expanding/collapsing node child rows control,
		/// checkbox/radiobutton control and text.
		/// </summary>
		private Rectangle GlyphArea;
		private Rectangle CheckControlArea;
		private Rectangle TextArea;
		 
		/// <summary>
		/// Variable that contains percent state of progress.
		/// </summary>
		private double progressValue;
		
		/// <summary>
		/// Variables that control double clicking of node check control.
		/// </summary>
		private Timer clickTimer;
		private bool clickFlag;
		private DataGridViewCellMouseEventArgs clickArgs;


		/// <summary>
		/// Variables that control progress mode.
		/// </summary>
		public bool ProgressMode
		{
			get;
			set;
		}

		/// <summary>
		/// Variable that indicates control mode of node cell.
		/// </summary>
		public EControlMode ControlMode
		{
			get;
			set;
		}

        /// <summary>
        /// All layout sizes are scaled by the vertical DPI factor and truncated to whole pixels. At
        /// factor 1 they are Margin 14, Indent 20, Space 2, GlyphSize 8, CheckControlSize 13 and
        /// CheckControlSpace 6.
        /// </summary>
        private int Margin = (int)(14f * ResultsExploration.Common.ScreenResolution.GetDpiFactor(ResultsExploration.Common.ScreenResolution.DIR.DIR_Y));
		private int Indent = (int)(20f * ResultsExploration.Common.ScreenResolution.GetDpiFactor(ResultsExploration.Common.ScreenResolution.DIR.DIR_Y));
        private int Space = (int)(2f * ResultsExploration.Common.ScreenResolution.GetDpiFactor(ResultsExploration.Common.ScreenResolution.DIR.DIR_Y));
        private int GlyphSize = (int)(8f * ResultsExploration.Common.ScreenResolution.GetDpiFactor(ResultsExploration.Common.ScreenResolution.DIR.DIR_Y));

        private int CheckControlSize = (int)(13f * ResultsExploration.Common.ScreenResolution.GetDpiFactor(ResultsExploration.Common.ScreenResolution.DIR.DIR_Y));
        private int CheckControlSpace = (int)(6f * ResultsExploration.Common.ScreenResolution.GetDpiFactor(ResultsExploration.Common.ScreenResolution.DIR.DIR_Y));
        private ECheckState CheckState = ECheckState.Unchecked;
        

		/// <summary>
		/// Constructor of GridTreeNode class.
		/// </summary>
		public GridTreeNode(GridTreeRow row, GridTreeColumn column)
			: base(row, column)
		{
			IsVisible = true;
			ControlMode = EControlMode.CheckBox;
			
			clickFlag = false;
			clickTimer = new Timer();
			clickTimer.Interval = SystemInformation.DoubleClickTime;
			clickTimer.Tick += new EventHandler(clickTimer_Tick);
		}

		/// <summary>
		/// Method that updates style of this grid tree node cell.
		/// </summary>
		public void UpdateStyle()
		{
			Padding padding = this.Style.Padding;

			// Left padding moves the text past the tree lines, glyph and check control. At factor
			// 1, a level 1 parent with a check box gets 14+20+6+13 = 53. A level 1 leaf gets
			// 14+20-10+2+13 = 39. A leaf with no control gets 24+2 = 26.
			int level = Margin + MyGridTreeRow.Level * Indent;
			if (!MyGridTreeRow.IsParent)
			{
				level -= (GlyphSize + Space);
			};
			if (ControlMode != EControlMode.None)
			{
				level += MyGridTreeRow.IsParent ? CheckControlSpace : Space;
				level += CheckControlSize;
			}
			else
			{
				level += Space;
			};

			this.Style.Padding = new Padding(level, padding.Top, padding.Right, padding.Bottom);
		}
		
		/// <summary>
		/// Paint function that draw this grid tree node cell. 
		/// </summary>
		protected override void Paint(
			Graphics graphics,
			Rectangle clipBounds,
			Rectangle cellBounds,
			int rowIndex,
			DataGridViewElementStates cellState,
			object value,
			object formattedValue,
			string errorText,
			DataGridViewCellStyle cellStyle,
			DataGridViewAdvancedBorderStyle advancedBorderStyle,
			DataGridViewPaintParts paintParts)
		{
			// Paint progress mode.
			// Draw contents of cell via progress painter. 
			// Update paint parts to draw only cell text differently
			if (ProgressMode && progressValue > 0)
			{
				// In progress mode with a positive value, the progress painter draws the
				// background. Background is then removed from the paint parts so the base paint
				// does not draw over the bar.
				PaintProgressAsBackground(
					graphics,
					clipBounds,
					cellBounds,
					rowIndex,
					cellState,
					value,
					formattedValue,
					errorText,
					cellStyle,
					advancedBorderStyle,
					paintParts);
				paintParts &= ~DataGridViewPaintParts.Background;
			};

			// The Selected state is cleared, so a node cell is never painted with the selection
			// highlight.
			cellState &= ~DataGridViewElementStates.Selected;
			// Paint base cell contents which belongs to DataGridViewCell.
			base.Paint(
				graphics,
				clipBounds,
				cellBounds,
				rowIndex,
				cellState,
				value,
				formattedValue,
				errorText,
				cellStyle,
				advancedBorderStyle,
				paintParts);

			// Holds cell text area bounds.
			SizeF cellTextSize = graphics.MeasureString((string)(this.Value), this.DataGridView.Font);
			// TextArea is relative to the cell, like the mouse event locations it is tested
			// against. It starts at the left padding, and its width is the measured text, so Value
			// must be a string here.
			TextArea = new Rectangle(
				this.Style.Padding.Left, 
				this.Style.Padding.Top, 
				(int)cellTextSize.Width,
				cellBounds.Height);

			// Holds pens with different colors for drawing lines and rectangles of node cell contents.
			Pen penLine = new Pen(SystemBrushes.ControlDark, 1F);
			penLine.DashStyle = DashStyle.Dot;
			Pen penBox = new Pen(SystemBrushes.ControlDark, 1F);
			Pen penGlyph = new Pen(SystemBrushes.ControlDarkDark, 1F);

			// Holds start position of drawings in node cell.
			int x = cellBounds.Left + Margin;
			int y = cellBounds.Top + cellBounds.Height / 2;

			// Holds middle position of glyph control.
			int xGlyph;

			// Paint vertical connector lines
			// Update middle position of glyph control
			PaintVerticalConnectorLines(
				graphics,
				penLine,
				cellBounds,
				ref x,
				y,
				out xGlyph);
			
			// Paint glyph control for expanding/collapsing child rows
			// Update glyph control area
			PaintGlyph(
				graphics, 
				penLine, 
				penBox, 
				penGlyph, 
				cellBounds, 
				ref xGlyph, 
				y);
			
			// Paint horizontal connector line.
			// Update start position of drawing the check control
			PaintHorizontalConnectorLine(
				graphics,
				penLine, 
				ref x, 
				xGlyph, 
				y);
			
			// Paint check control (checkbox or radiobutton).
			// Update check control area.
			PaintCheckControl(
				graphics,
				cellBounds,
				x,
				y);
		}
	
		/// <summary>
		/// Paint function that draw this grid tree node cell as progress cell.
		/// Draw contents of cell via progress painter. Variable paintParts is updated to draw only node cell text differently.
		/// </summary>
		private void PaintProgressAsBackground(
			Graphics graphics,
			Rectangle clipBounds,
			Rectangle cellBounds,
			int rowIndex,
			DataGridViewElementStates cellState,
			Object value,
			Object formattedValue,
			string errorText,
			DataGridViewCellStyle cellStyle,
			DataGridViewAdvancedBorderStyle advancedBorderStyle,
			DataGridViewPaintParts paintParts)
		{
			if (ProgressMode && progressValue > 0)
			{
				base.Paint(
					graphics,
					clipBounds,
					cellBounds,
					rowIndex,
					cellState,
					value,
					formattedValue,
					errorText,
					cellStyle,
					advancedBorderStyle,
					DataGridViewPaintParts.Background);
				// Below 100 the bar fills from the padded text start to the right edge. At 100 or
				// more, a square image of cell height minus 2*Space is drawn near the right edge
				// instead.
				if (progressValue < 100)
				{
					int left = cellBounds.Left + this.Style.Padding.Left;
					int width = cellBounds.Width - left + cellBounds.Left;
					Rectangle progressRectangle = new Rectangle(left, cellBounds.Top, width, cellBounds.Height);
					GridTreeProgressPainter.Paint(graphics, (float)progressValue / 100f, progressRectangle);
				}
				else
				{
					Bitmap bitmap = new Bitmap(
						cellBounds.Height - 2 * Space,
						cellBounds.Height - 2 * Space);
					Point p = new Point(
						cellBounds.Left + cellBounds.Width - bitmap.Size.Width - 2 * Space,
						cellBounds.Top + (cellBounds.Height - bitmap.Size.Height) / 2);
					graphics.DrawImage(ResultsExplorer.Properties.Resources.IMAGE_OK,
						new Rectangle(p.X, p.Y, bitmap.Width, bitmap.Height));
				};
			};
		}

		/// <summary>
		/// Method that toggles expanding/collapsing of child rows and updates grid tree.
		/// </summary>
		void ToggleExpanded()
		{
			if (MyGridTreeRow.IsExpanded)
			{
				MyGridTreeRow.Collapse();
			}
			else
			{
                // Expanding happens only when there are children, so a childless parent stays
                // collapsed.
                if (MyGridTreeRow.Children.Count > 0) MyGridTreeRow.Expand();
			};
			MyGridTreeRow.Grid.InvalidateCell(this);
		}
		
		/// <summary>
		/// Method that toggles check state of check control and updates grid tree.
		/// </summary>
		void ToggleCheckState()
		{
			MyGridTreeRow.SetCheck(this, this.ColumnIndex, true);
			MyGridTreeRow.Grid.InvalidateCell(this);
		}

		/// <summary>
		/// Method that is called when mouse button is pressed over the cell.
		/// </summary>
		protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
		{
			// A click on the text of a parent row waits one system double-click time. This lets a
			// double click expand or collapse the row without also toggling the check state. A
			// click anywhere else acts at once.
			if (MyGridTreeRow.IsParent && TextArea.Contains(e.Location))
			{
				clickFlag = true;
				clickArgs = e;
				clickTimer.Start();
			}
			else
			{
				RunMouseClickAction(e);
			}
		}

		/// <summary>
		/// Method that handles mouse button action.
		/// </summary>
		private void RunMouseClickAction(DataGridViewCellMouseEventArgs e)
		{
			// GlyphArea and CheckControlArea are set only while painting. Before the first paint
			// they are empty, and each keeps its last value while it is not repainted.
			if (GlyphArea.Contains(e.Location))
			{
				ToggleExpanded();
			}
			else if (CheckControlArea.Contains(e.Location) || TextArea.Contains(e.Location))
			{
				ToggleCheckState();
			};
			base.OnMouseClick(e);
		}

		/// <summary>
		/// Method that is called when mouse button is doubled clicked over the cell.
		/// </summary>
		protected override void OnMouseDoubleClick(DataGridViewCellMouseEventArgs e)
		{
			// A double click cancels the pending delayed single click, so only the expand/collapse
			// action runs.
			clickTimer.Stop();
			clickFlag = false;
			clickArgs = null;
			if (TextArea.Contains(e.Location))
			{
				ToggleExpanded();
			};
			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Method that handles click timer interval.
		/// </summary>
		void clickTimer_Tick(object sender, EventArgs e)
		{
			clickTimer.Stop();
			// The stored arguments hold the cell-relative location of the delayed click, so the
			// hit tests give the same result as an immediate click.
			if (clickFlag && clickArgs != null)
			{
				RunMouseClickAction(clickArgs);
			};
			clickFlag = false;
			clickArgs = null;
		}

		/// <summary>
		/// Method that paints check control (checkbox or radiobutton) of this grid tree node cell.
		/// </summary>
		private void PaintCheckControl(
			Graphics graphics,
			Rectangle cellBounds,
			int x,
			int y)
		{
			if (ControlMode == EControlMode.None)
			{
			}
			else
			{
				// Defines button state for checkbox or radiobutton. 
				// The button state can be inactive (undefined), normal (unchecked), or checked. 
				ButtonState controlState = ButtonState.Normal;
				
				// Paint check control of cell.
				// Update check control area
				Rectangle controlArea = new Rectangle(
					x,
					y - CheckControlSize / 2,
					CheckControlSize,
					CheckControlSize);
				if (CheckState == ECheckState.Undefined)
				{
					controlState |= ButtonState.Inactive;
					ControlPaint.DrawMixedCheckBox(graphics, controlArea, controlState);
				}
				else
				{
					if (CheckState == ECheckState.Checked)
					{
						controlState |= ButtonState.Checked;
					}
					if (ControlMode == EControlMode.CheckBox)
					{
						ControlPaint.DrawCheckBox(graphics, controlArea, controlState);
					}
					else if (ControlMode == EControlMode.RadioButton)
					{
						ControlPaint.DrawRadioButton(graphics, controlArea, controlState);
					}
				}

				// The hit area is relative to the cell and larger than the drawn box by
				// CheckControlSpace in each direction, so clicks near the box still count.
				CheckControlArea = new Rectangle(
					x - cellBounds.Left - CheckControlSize / 2,
					y - cellBounds.Top - CheckControlSize / 2,
					CheckControlSize + CheckControlSpace,
					CheckControlSize + CheckControlSpace);
			}
		}

		/// <summary>
		/// Method that paints horizontal lines between glyph and custom control of this grid tree node cell.
		/// </summary>
		private void PaintHorizontalConnectorLine(
			Graphics graphics,
			Pen penLine,
			ref int x,
			int xGlyph,
			int y)
		{
			if (MyGridTreeRow.Level > 0)
			{
				// Paint horizontal line between glyph and node.
				graphics.DrawLine(penLine, x - GlyphSize / 2 + 1, y, xGlyph - Space, y);

				// Update start position of next drawing.
				x += Indent;
			};
			
			// Update start position of next drawing.
			if (MyGridTreeRow.IsParent || MyGridTreeRow.Parent.IsRoot)
			{
				// Parents and children of the root leave CheckControlSpace before the check
				// control. Other leaves move back by the glyph width they have no glyph for.
				x += CheckControlSpace;
			}
			else
			{
				x -= GlyphSize;
				x += Space;
			}
		}
		
		/// <summary>
		/// Method that paints glyph control for expanding child rows of this grid tree node cell.
		/// </summary>
		private void PaintGlyph(
			Graphics graphics,
			Pen penLine,
			Pen penBox,
			Pen penGlyph,
			Rectangle cellBounds,
			ref int xGlyph,
			int y)
		{
			// We want to draw the item expand/collapse glyph.
			if (MyGridTreeRow.IsParent)
			{

				// Update position of glyph.
				xGlyph -= GlyphSize / 2;
				
				if (MyGridTreeRow.Children.Count > 0 || MyGridTreeRow.Parent.IsRoot)
				{
					// Paint horizontal lines.
					graphics.DrawLine(penGlyph, xGlyph - Space, y, xGlyph + Space, y);
				};
				
				// The line above the glyph is drawn only for root children after the first,
				// linking them to the item above.
				if (MyGridTreeRow.Parent.IsRoot && !MyGridTreeRow.IsFirst)
				{
					// Paint vertical line for the first item if not already drawn (parent is expanded).
					graphics.DrawLine(penLine, xGlyph, cellBounds.Top, xGlyph, y - GlyphSize / 2);
				};
				
				if (MyGridTreeRow.IsExpanded || (MyGridTreeRow.Parent.IsRoot && !MyGridTreeRow.IsLast))
				{
					// Paint vertical line to parent or next root item if not expanded.
					if (MyGridTreeRow.Children.Count > 0)
						graphics.DrawLine(penLine, xGlyph, y + GlyphSize / 2, xGlyph, cellBounds.Bottom);
				};
				
				if (!MyGridTreeRow.IsExpanded)
				{
					// Paint vertical line for down glyph of the glyph control if parent is not expanded. 
					graphics.DrawLine(penGlyph, xGlyph, y - Space, xGlyph, y + Space);
				};
				
				// Paint glyph control if first item is expanded and has children or if it's a root item.
				if (MyGridTreeRow.Children.Count > 0 || MyGridTreeRow.Parent.IsRoot)
				{
					xGlyph -= GlyphSize / 2;
					graphics.DrawRectangle(penBox, xGlyph, y - GlyphSize / 2, GlyphSize, GlyphSize);
					// The glyph hit area is relative to the cell and padded by half of
					// CheckControlSpace on each side; at factor 1 it is 14 by 14 pixels.
					GlyphArea = new Rectangle(xGlyph - cellBounds.Left - CheckControlSpace / 2, y - GlyphSize / 2 - cellBounds.Top - CheckControlSpace / 2, GlyphSize + CheckControlSpace, GlyphSize + CheckControlSpace);
				};
			}
			else
			{
				// Update position of glyph.
				xGlyph -= GlyphSize;
			};
		}
		
		/// <summary>
		/// Method that paints vertical lines between check controls and glyph control of this grid tree node cell.
		/// </summary>
		void PaintVerticalConnectorLines(
			Graphics graphics,
			Pen penLine,
			Rectangle cellBounds,
			ref int x,
			int y,
			out int xGlyph)
		{
			// Default value of glyph position.
			xGlyph = x;

			if (MyGridTreeRow.Level > 0)
			{
				// We want to draw the level lines for child items.
				GridTreeRow row = MyGridTreeRow;
				// One level line is drawn per ancestor level, walking up through the parents. The
				// line for the row's own level is always drawn; lines for higher levels are drawn
				// only where that ancestor has later siblings.
				for (int i = MyGridTreeRow.Level; i > 0; i--)
				{
					// Suppress visible level lines.
					bool firstNotLastLevel1 = (row.Level == 1) && !(row.Parent.IsLast);
					
					// Draw level line for some child item or if visible and first child first level item.
					if ((!row.IsLast || (i == MyGridTreeRow.Level)) || firstNotLastLevel1)
					{
						// At factor 1 with x = left+14, a level 2 row draws its own level line at
						// left+14+20-4 = left+30.
						int xLevel = x + (i - 1) * Indent - GlyphSize / 2;
						// A last child's line stops at the row middle, giving an elbow; other
						// lines run to the cell bottom.
						int xLevelEnd = (row.IsLast && !firstNotLastLevel1) ? y : cellBounds.Bottom;
						graphics.DrawLine(penLine, xLevel, cellBounds.Top, xLevel, xLevelEnd);
					}
					
					// Find next parent grid tree row.
					row = row.Parent;
				}

				// Update start position of next drawing.
				x = x + (MyGridTreeRow.Level - 1) * Indent;
				
				// Update position for middle glyph.
				xGlyph = x + Indent;
			}
		}

		/// <summary>
		/// Property that indicates if the node cell is visible.
		/// </summary>
		internal bool IsVisible
		{
			get;
			set;
		}
		
		/// <summary>
		/// Property for check state of the check (or radio) control.
		/// </summary>
		public ECheckState Checked
		{
			get
			{
				return CheckState;
			}
			set
			{
				// The check state is mirrored into the row's data object, when there is one, as a
				// plain checked/not-checked flag.
				CheckState = value;
				IGridTreeNodeObject node = MyGridTreeRow.GetDataObject();
				if (node != null)
				{
					node.IsChecked = (Checked == ECheckState.Checked);
				}
			}
		}

		/// <summary>
		/// Method that update contents for check boxes and radio buttons at grid tree node cell.
		/// </summary>
		internal bool ChangeCheckState()
		{
			// Undefined is treated as Unchecked, so toggling a mixed state always gives Checked.
			if(Checked == ECheckState.Undefined)
			{
					Checked = ECheckState.Unchecked;
			};

			if( Checked == ECheckState.Checked)
			{
				ChangeCheckState(ECheckState.Unchecked);
			}
			else
			{
				ChangeCheckState(ECheckState.Checked);
			};
			return true;
		}

		/// <summary>
		/// Method that change check state of node cell.
		/// </summary>
		internal void ChangeCheckState(ECheckState eCheckState)
		{
			Checked = eCheckState;
			// Only a visible cell in a visible row is invalidated; hidden cells repaint when they
			// are next shown.
			if (Visible)
			{
				if (MyGridTreeRow.IsVisible) 
				{
					MyGridTreeRow.Grid.InvalidateCell(this);
				}
			}
		}

		/// <summary>
		/// Property that indicate if the grid tree cell is visible i.e. if the DataGridViewColumn::Visible is true.
		/// </summary>
		public override bool Visible
		{
			get
			{
				// The cell counts as visible only when the base cell and its own IsVisible flag
				// are both true.
				return base.Visible && IsVisible;
			}
		}

		/// <summary>
		/// Method for setting progress value.
		/// </summary>
		public void SetProgress(double percent)
		{
			progressValue = percent;
		}

		/// <summary>
		/// Method for geting progress value.
		/// </summary>
		public double GetProgress()
		{
			return progressValue;
		}
	};
}
