/*
 * A combo box that mixes selectable entries with separator rows in one Items list and keeps that
 * mix hidden from callers. separatorList holds the raw Items index of each separator, and
 * originalValues holds the untruncated text of each real entry, so both stay aligned with the
 * public, separator-free index. The SelectedIndex override converts between that public index and
 * the raw index by counting the separators before it. AddItem shortens text to fit the drop-down
 * and keeps the full text for the tooltip that OnSelectedIndexChanged shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ResultsExplorer.Controls
{
	public class SeparatorComboBox : ComboBox
	{
		public const string SeparatorString = "—";
		public const string ShortenerString = "...";
		public delegate string GetFormattedToolTipValueHandler(int index, string text);

		public SeparatorComboBox()
		{
			ToolTipInfo = null;
		}
    private List<int> separatorList = new List<int>();
    private List<string> originalValues = new List<string>();
    public GetFormattedToolTipValueHandler FormattedToolTipText = null;

		public void InitSeparatorMode()
		{
			DrawMode = DrawMode.Normal;
			AutoAdjustItemHeight = true;
			SeparatorColor = SystemColors.ControlText;
			SeparatorMargin = 1;
			SeparatorStyle = DashStyle.Solid;
			SeparatorWidth = 1;
		}

		/// <summary>
		/// Empties all three lists together so raw indexes, separator positions and original texts
		/// stay in step.
		/// </summary>
		public void Clear()
		{
			Items.Clear();
			originalValues.Clear();
			separatorList?.Clear();
		}

		public int SeparatorWidth { get; set; }

		public int SeparatorMargin { get; set; }

		public bool AutoAdjustItemHeight { get; set; }

		public DashStyle SeparatorStyle { get; set; }

		public Color SeparatorColor { get; set; }

    public ToolTip ToolTipInfo { get; set; }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      // Landing on a separator steps back one raw row; that assignment raises this handler again
      // for the new row.
      if (separatorList != null && separatorList.Contains(base.SelectedIndex))
        --base.SelectedIndex;
      else
        base.OnSelectedIndexChanged(e);
      if (ToolTipInfo == null || SelectedIndex < 0 || SelectedIndex >= originalValues.Count)
        return;
      // SelectedIndex here is the separator-free index, which matches the position in
      // originalValues.
      string text = this.originalValues[SelectedIndex];
      if (FormattedToolTipText != null)
        text = FormattedToolTipText(SelectedIndex, text);
      this.ToolTipInfo.SetToolTip((Control) this, text);
    }

		public override int SelectedIndex
		{
			get
			{
				// Counts separators before the raw index, e.g. separators at 2 and 5 with raw row
				// 6 selected gives 6 - 2 = 4.
				int add = 0;
        if (separatorList != null)
        {
          foreach (int separatorIndex in separatorList)
          {
            if (separatorIndex < base.SelectedIndex)
              ++add;
          }
        }
				return base.SelectedIndex - add;
			}
			set
			{
				int add = 0;
        if (separatorList != null)
        {
          foreach (int separatorIndex in separatorList)
          {
            // Relies on separatorList being ascending; value 4 with separators [2,5] passes 2 <= 4
            // and then 5 <= 5, giving raw 6.
            if (separatorIndex <= value + add)
              ++add;
          }
        }
				base.SelectedIndex = value + add;
			}
		}

    /// <summary>
    /// Hides the base SelectedItem and indexes Items with the raw index, since Items holds separators.
    /// </summary>
    public object SelectedItem 
    {
        get {
            if ((Items != null) && base.SelectedIndex >= 0 && (Items.Count > base.SelectedIndex))
            {
                return Items[base.SelectedIndex];
            }
            return null;
        }
    }

		public void AddSeparator()
		{
			// Repeats the first character of SeparatorString 16 times.
			string sep = new String(SeparatorString.ToCharArray()[0], 16);
			Items.Add(sep);
			separatorList.Add(Items.Count - 1);
		}

		public void AddItem(string item)
		{
    if (string.IsNullOrEmpty(item))
      item = string.Empty;
    this.originalValues.Add(item);
    Size size1 = TextRenderer.MeasureText(item, this.Font);
    int width = DropDownWidth - 16;
    if (size1.Width > width)
    {
      // Estimates how many characters to cut at once: 100 chars at 400 px, width 184 and a 24 px
      // ellipsis gives 0.4, cutting 59.
      double num1 = (double) (width - TextRenderer.MeasureText(ShortenerString, this.Font).Width) / (double) size1.Width;
      int length = (int) ((double) item.Length * (1.0 - num1)) - 1;
      string str;
      do
      {
        item = item.Substring(0, item.Length - length);
        // After the estimated first cut, the loop trims one character at a time until the text
        // plus ellipsis fits.
        length = 1;
        str = item + ShortenerString;
      }
      while (TextRenderer.MeasureText(str, this.Font).Width > width);
      item = str;
    }
    this.Items.Add((object) item);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
      // Grows each item's height by the separator line width.
      if (AutoAdjustItemHeight)
        e.ItemHeight += SeparatorWidth;
      base.OnMeasureItem(e);
		}
	}
}
