using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ResultsExploration.Common;
using ResultsExplorer.Properties;
using System;

namespace ResultsExplorer.Controls
{
	/// <summary>
	/// Two-column table: a label per step in column 0, a state icon in column 1, and a last filler
	/// row that takes the spare height.
	/// </summary>
	public class VerificationTablePanel : TableLayoutPanel
	{
		public enum VerificationState
		{
			Unknown,
			InProgress,
			Verified,
			Failed,
			Info,
			Hidden
		}

		/// <summary>
		/// Parallel lists, one text and one state per row; both must keep the same count.
		/// </summary>
		public class VerificationData
		{
			VerificationData()
			{
			}

			public VerificationData(int capacity)
			{
				Text = new List<string>(capacity);
				State = new List<VerificationState>(capacity);
				for (int i = 0; i < capacity; ++i)
				{
					Text.Add(string.Empty);
					State.Add(VerificationState.Unknown);
				}
			}

			public List<string> Text { get; set; }

			public List<VerificationState> State { get; set; }
		}

		private Label[] verificationLabels = null;
		private PictureBox[] verificationPictureBoxes = null;
		private VerificationData verificationData = null;

		public VerificationTablePanel()
			: base()
		{
			// Sizes are scaled by the horizontal DPI factor, so a factor of 1.5 turns 50 px into
			// 75.
			DefaultRowHeight = 50f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X);
			DefaultState = VerificationState.Unknown;
			ColumnWidthLabel = 75f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X);
			ColumnWidthPicture = 25f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X);
			AbsoluteWidth = false;
		}

		/// <summary>
		/// Default row height in px
		/// </summary>
		public float DefaultRowHeight { get; set; }

		/// <summary>
		/// Width of the label column
		/// </summary>
		public float ColumnWidthLabel { get; set; }

		/// <summary>
		/// Width of the picture column
		/// </summary>
		public float ColumnWidthPicture { get; set; }

		/// <summary>
		/// Sets the width of the columns as relative (%) or absolute (px)
		/// </summary>
		public bool AbsoluteWidth { get; set; }

		public VerificationState DefaultState { get; set; }

		/// <summary>
		/// Creates a table with labels, using default state for images
		/// </summary>
		/// <param name="labels">A list of label.Text strings</param>
		public void Initialize(List<string> labels)
		{
			Initialize(labels, DefaultState);
		}

		/// <summary>
		/// Creates a table with labels, using the given initial state for images
		/// </summary>
		/// <param name="labels">A list of label.Text strings</param>
		public void Initialize(List<string> labels, VerificationState initialState)
		{
			// A null or empty list leaves the existing table untouched.
			if (labels.IsNullOrEmpty())
			{ return; }

			SetColumns();

			int count = labels.Count;
			verificationLabels = new Label[count];
			verificationPictureBoxes = new PictureBox[count];
			verificationData = new VerificationData(count);

			// Row styles are added in row order, so RowStyles[i] matches row i and SetState can
			// replace it by index.
			RowCount = count + 1; // one more row for the filler
			RowStyles.Clear();

			Controls.Clear();

			for (int i = 0; i < count; ++i)
			{
				RowStyles.Add(new RowStyle(SizeType.Absolute, DefaultRowHeight));

				verificationLabels[i] = CreateLabel(labels[i]);
				Controls.Add(verificationLabels[i], 0, i);

				verificationPictureBoxes[i] = CreatePictureBox();
				Controls.Add(verificationPictureBoxes[i], 1, i);

				verificationData.Text[i] = labels[i];
				verificationData.State[i] = initialState;
			}

			// Applies the initial state to every row, loading the icons and setting fonts and row
			// heights.
			SetStateAll(initialState);

			RowStyles.Add(new RowStyle(SizeType.Percent, 100.0f)); // filler
		}

		/// <summary>
		/// Sets proper state and text of control indicated by index, and optionally hides other controls
		/// </summary>
		/// <param name="index">A 0-based index</param>
		/// <param name="info">A new control's text</param>
		/// <param name="hide">Hides all next controls if set</param>
		public void SetBreakInfoAndHide(int index, string info, bool hide = true)
		{
			// Only the upper bound is checked; callers must pass a non-negative index after
			// Initialize.
			if (index > verificationLabels.Count() - 1 || index > verificationPictureBoxes.Count() - 1)
			{ return; }

			SetState(index, VerificationState.Info);
			SetText(index, info);

			if (hide)
			{
				// Hidden rows keep their previous row style and so their height.
				for (int i = index + 1; i < verificationLabels.Count(); ++i)
				{
					SetState(i, VerificationState.Hidden);
				}
			}
		}

		/// <summary>
		/// Changes the state of all controls in the table
		/// </summary>
		public void SetStateAll(VerificationState state)
		{
			if (verificationLabels.IsNullOrEmpty() || verificationPictureBoxes.IsNullOrEmpty())
			{ return; }

			for (int i = 0, count = verificationLabels.Count(); i < count; ++i)
			{
				SetState(i, state);
			}
		}

		/// <summary>
		/// Sets new data
		/// </summary>
		public void SetData(VerificationData data)
		{
			// Data is stored even when it is rejected, so GetData returns what was passed in.
			verificationData = data;
			if (data == null || data.Text.IsNullOrEmpty() || data.State.IsNullOrEmpty() || (data.Text.Count != data.State.Count))
			{ return; }

			bool rebuild = false;
			// A different row count needs a new table; Initialize already writes the texts, so
			// only states are applied after it.
			if (verificationLabels == null || verificationPictureBoxes == null || verificationLabels.Count() != data.Text.Count)
			{
				Initialize(data.Text); // this sets State on its own
				rebuild = true;
			}

			for (int i = 0, count = data.Text.Count; i < count; ++i)
			{
				if (!rebuild)
				{ SetText(i, data.Text[i]); }
				SetState(i, data.State[i]);
			}
			// Put back because Initialize replaces verificationData with a fresh instance.
			verificationData = data;
		}

		/// <summary>
		/// Gets current data
		/// </summary>
		public VerificationData GetData()
		{
			return verificationData;
		}

		/// <summary>
		/// Sets state of the control indicated by index
		/// </summary>
		/// <param name="index">A 0-based index</param>
		/// <param name="state">A new state</param>
		public void SetState(int index, VerificationState state)
		{
			// States beyond the stored data are ignored; the state is saved even when no controls
			// exist for that row.
			if (verificationData == null || verificationData.State.IsNullOrEmpty() || verificationData.State.Count <= index)
			{ return; }

			if (!verificationLabels.IsNullOrEmpty() && verificationLabels.Count() > index && !verificationPictureBoxes.IsNullOrEmpty() && verificationPictureBoxes.Count() > index)
			{
				switch (state)
				{
					case VerificationState.Unknown:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = false;
						// Each case except Hidden sets its own row style, because Info switches
						// its row to AutoSize and a later state must reset it.
						RowStyles[index] = new RowStyle(SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
						verificationPictureBoxes[index].Image = null;
						break;
					case VerificationState.InProgress:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = true;
						RowStyles[index] = new RowStyle(SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
						verificationPictureBoxes[index].Image = GetImageWithActualResolution(Resources.progress);
						verificationPictureBoxes[index].Refresh();
						break;
					case VerificationState.Verified:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = true;
						RowStyles[index] = new RowStyle(SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
						verificationPictureBoxes[index].Image = GetImageWithActualResolution(Resources.done);
						verificationPictureBoxes[index].Refresh();
						break;
					case VerificationState.Failed:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = false;
						RowStyles[index] = new RowStyle(SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
						verificationPictureBoxes[index].Image = GetImageWithActualResolution(Resources.failed);
						verificationPictureBoxes[index].Refresh();
						break;
					case VerificationState.Info:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = true;
						// AutoSize lets longer info text wrap over more than one fixed-height row.
						RowStyles[index] = new RowStyle(SizeType.AutoSize);
						verificationLabels[index].Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
						verificationPictureBoxes[index].Image = null;
						break;
					case VerificationState.Hidden:
						verificationLabels[index].Visible = false;
						verificationLabels[index].Enabled = true;
						verificationPictureBoxes[index].Image = null;
						break;
				}
			}

			verificationData.State[index] = state;
		}

		/// <summary>
		/// Sets text of the control indicated by index
		/// </summary>
		public void SetText(int index, string text)
		{
			if (verificationData == null || verificationData.Text.IsNullOrEmpty() || verificationData.Text.Count <= index)
			{ return; }

			if (verificationLabels.Count() > index)
			{
				verificationLabels[index].Text = text;
			}
			verificationData.Text[index] = text;
		}

		/// <summary>
		/// Sets text of all the controls in sequential order, starting from index 0
		/// </summary>
		public void SetText(List<string> text)
		{
			if (text.IsNullOrEmpty())
			{ return; }
			for (int i = 0, count = text.Count; i < count; ++i)
			{
				SetText(i, text[i]);
			}
		}

		private PictureBox CreatePictureBox()
		{
			var pc = new PictureBox();

			pc.SizeMode = PictureBoxSizeMode.AutoSize;
			pc.Anchor = AnchorStyles.Left;

			return pc;
		}

		private Label CreateLabel(string text)
		{
			var label = new Label();

			label.AutoSize = true;
			label.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			label.Text = text;
			label.Anchor = AnchorStyles.Left;

			return label;
		}

		/// <summary>
		/// Copies the image onto a bitmap scaled by the DPI factors. DrawImage is called with only
		/// a position, so the bitmap size follows the factors.
		/// </summary>
		private Image GetImageWithActualResolution(Image srcImg)
		{
			var width = (int)(srcImg.Width * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
			var height = (int)(srcImg.Height * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
			
			Bitmap bmp = new Bitmap(width, height);
			Graphics gbmp = Graphics.FromImage(bmp);
			gbmp.DrawImage(srcImg, 0, 0);

			return bmp;
		}

		private void SetColumns()
		{
			ColumnCount = 2;
			ColumnStyles.Clear();
			// With relative widths the two values are percentages; the defaults 75 and 25 add up
			// to 100 only at a DPI factor of 1.
			ColumnStyles.Add(new ColumnStyle(AbsoluteWidth ? SizeType.Absolute : SizeType.Percent, ColumnWidthLabel));
			ColumnStyles.Add(new ColumnStyle(AbsoluteWidth ? SizeType.Absolute : SizeType.Percent, ColumnWidthPicture));
		}

	}
}
