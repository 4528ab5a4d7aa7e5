using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Class object for grid tree progress bar cell. 
/// The grid tree cell is inherited by grid tree text box cell. A text box cell is grid tree cell that can 
/// contain text (string type), but it cannot be edited like the text box cell in ordinary data grid view.
/// In the grid tree progress bar cell text can be replaced by progress which filling a rectangle area by percent.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeProgressBar : GridTreeTextBoxCell, IGridTreeProgressCell
	{
		private const string percentFormat = "{0:0}%";
		
		/// <summary>
		/// Constructor of GridTreeProgressBar class.
		/// </summary>
		public GridTreeProgressBar(GridTreeRow row, GridTreeColumn column) : this(row, column, 0)
		{
		}
		public GridTreeProgressBar(GridTreeRow row, GridTreeColumn column, double percent)
			: base(row, column)
		{
			this.Value = percent;
		}

		/// <summary>
		/// Paint function that draw this grid tree progress bar cell. 
		/// </summary>
		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
		    DataGridViewElementStates cellState, object value,
		    object formattedValue, string errorText,
		    DataGridViewCellStyle cellStyle,
		    DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
			// A null or zero value is drawn as 0. Convert.ToInt16 returns 0 for null.
			if (Convert.ToInt16(value) == 0 || value == null)
			{
				value = 0;
			};
			
			// Calculate the current width of the bar.
			int progressVal = Convert.ToInt32(value);
			// The value is a whole percent: 45 gives 0.45 of the width. The conversion to int
			// rounds any fraction.
			float percentage = (float)progressVal / 100.0f;
			Brush backBrush = new SolidBrush(cellStyle.BackColor);
			Brush foreBrush = new SolidBrush(cellStyle.ForeColor);

			// Paint base cell contents which belongs to DataGridViewCell.
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value,
				formattedValue, errorText, cellStyle, advancedBorderStyle,
				paintParts & ~DataGridViewPaintParts.ContentForeground);
			
			float width;
			float height;
			string text = string.Format(percentFormat, progressVal);
			GridTreeProgressPainter.GetTextPosition(text, cellBounds, cellStyle, out width, out height);

			// A negative value draws no bar, only the text, in the selection color on the current
			// row.
			if (percentage >= 0)
			{
				// Paint desired percentage.
				GridTreeProgressPainter.Paint(graphics, percentage, cellBounds);

				// Draw in the text.
				graphics.DrawString(text, cellStyle.Font, foreBrush, width, height);
			}
			else
			{
				if (this.DataGridView.CurrentRow.Index == rowIndex)
				{
					graphics.DrawString(text, cellStyle.Font,
					new SolidBrush(cellStyle.SelectionForeColor), width, height);
				}
				else
				{
					graphics.DrawString(text, cellStyle.Font, foreBrush, width, height);
				}
			}
        }

		/// <summary>
		/// Method for setting progress value.
		/// </summary>
		public void SetProgress(double percent)
		{
			this.Value = percent;
		}

		/// <summary>
		/// Method for getting progress value.
		/// </summary>
		public double GetProgress()
		{
			// Value must hold a boxed double, as set by the constructor and SetProgress.
			return (double)this.Value;
		}
	};
}
