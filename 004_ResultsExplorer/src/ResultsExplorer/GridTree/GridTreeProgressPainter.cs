using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Paints the progress of a cell: a bar filling the given part of a rectangle from the left, and the place of
/// a text centred in a cell.
/// </summary>
namespace ResultsExplorer.GridTree
{
	public static class GridTreeProgressPainter
	{
		/// <summary>
		/// With a single color the bar is filled with SingleColor; otherwise its color goes from red to green
		/// with the progress.
		/// </summary>
		public static bool UseSingleColor { get; set; }

		public static Color SingleColor { get; set; } = Color.SkyBlue;

		/// <summary>
		/// Fills percentage (0 to 1) of the rectangle's width.
		/// </summary>
		public static void Paint(Graphics graphics, float percentage, Rectangle bounds)
		{
			if (percentage <= 0)
			{
				return;
			}
			if (percentage > 1)
			{
				percentage = 1;
			}
			Color color = UseSingleColor ? SingleColor : Color.FromArgb((int)(255 * (1 - percentage)), (int)(255 * percentage), 0);
			using (Brush brush = new SolidBrush(color))
			{
				graphics.FillRectangle(brush, bounds.X + 2, bounds.Y + 2, (bounds.Width - 4) * percentage, bounds.Height - 4);
			}
		}

		/// <summary>
		/// The top left corner at which the text stands centred in the cell.
		/// </summary>
		public static void GetTextPosition(string text, Rectangle cellBounds, DataGridViewCellStyle cellStyle, out float x, out float y)
		{
			Size size = TextRenderer.MeasureText(text, cellStyle.Font);
			x = cellBounds.Left + (cellBounds.Width - size.Width) / 2f;
			y = cellBounds.Top + (cellBounds.Height - size.Height) / 2f;
		}
	};
}
