using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Class object for grid tree numeric up down cell. 
/// The grid tree cell is inherited by grid tree text box cell. A text box cell is grid tree cell that can 
/// contain text (string type), but it cannot be edited like the text box cell in ordinary data grid view.
/// In the grid tree numeric up down cell text can be drawn numerically and with increase/decease (spin) buttons. 
/// </summary>
namespace ResultsExplorer.GridTree
{
	public class GridTreeNumericUpDown : GridTreeTextBoxCell
	{
		/// <summary>
		/// The numeric up down event that is triggered when value of control is changed. 
		/// </summary>
		public delegate void ChangeValueHandler(IGridTreeNodeObject nodeObject, GridTreeNumericUpDown numUpDown);
		public event ChangeValueHandler OnValueChanged = null;

		/// <summary>
		/// Widht and height of spin (or scroll) area in percent of base size from numeric up down area.
		/// </summary>
		public const int SpinWidth = 17;
		/// <summary>
		/// SpinHeight is used as a pixel height only when visual styles are not available.
		/// </summary>
		public const int SpinHeight = 10;
		private const int TimerMouseInterval = 100;
		/// <summary>
		/// A held spin button repeats first after 500 ms and then every 100 ms.
		/// </summary>
		private const int TimerMouseIntervalFirst = 500;

		/// <summary>
		/// Rectangles and enumerator indicators whether spins (or scrolls) are in active or hot state. 
		/// </summary>
		private Rectangle SpinUpRelativeRectangle = new Rectangle();
		private Rectangle SpinDownRelativeRectangle = new Rectangle();
		private bool IsSpinUpClicked = false;
		private bool IsSpinDownClicked = false;
		private bool IsSpinUpHot = false;
		private bool IsSpinDownHot = false;
		private bool IsTimerMouseSet = false;
		private Timer TimerMouse = null;

		/// <summary>
		/// Variables that hold maximum, minimum and step of up down numbers.
		/// </summary>
		public double Maximum
		{
			get;
			set;
		}
		public double Minimum
		{
			get;
			set;
		}
		public double Step
		{
			get;
			set;
		}
		private SortedList<double, double> StepUpChangeList = null;
		private const double StepCompareEps = 0.00001;

		/// <summary>
		/// Variable defining wether the value will be view in percent or not.
		/// </summary>
		public bool ViewPercent
		{
			get;
			set;
		}
		
		/// <summary>
		/// Property indicates whether a node is active.
		/// </summary>
		public bool IsActive
		{
			set;
			get;
		}

		/// <summary>
		/// Constructor of GridTreeNumericUpDown class.
		/// </summary>
		public GridTreeNumericUpDown(GridTreeRow row, GridTreeColumn column)
			: base(row, column)
		{
			IsActive = true;
			Minimum = 0;
			Maximum = 0;
			Step = 1;
			StepUpChangeList = new SortedList<double, double>();
			ViewPercent = false;
			Value = Minimum;
			NoSelectionHighlight = false;
			TimerMouse = new Timer();
			TimerMouse.Tick += new EventHandler(this.mouseTimer_Tick);
		}

		/// <summary>
		/// Destructor of GridTreeNumericUpDown class.
		/// </summary>
		~GridTreeNumericUpDown()
		{
			if (TimerMouse != null)
			{
				TimerMouse.Tick -= new EventHandler(this.mouseTimer_Tick);
				TimerMouse = null;
			}
		}

		/// <summary>
		/// Method that adds new step value at up down control.
		/// </summary>
		public void AddStepUpChange(double value, double step)
		{
			if (StepUpChangeList == null)
			{
				StepUpChangeList = new SortedList<double,double>();
			};
			foreach(double val in StepUpChangeList.Keys)
			{
				// Keys within StepCompareEps of each other are treated as the same key, so a
				// near-duplicate replaces the step instead of adding a second entry.
				if (Math.Abs(val - value) < StepCompareEps)
				{
					StepUpChangeList[val] = step;
					return;
				}
			};
			StepUpChangeList.Add(value, step);
		}

		/// <summary>
		/// Method that sets new value to up down control.
		/// </summary>
		public bool SetValue(double newValue)
		{
			// When Maximum is not above Minimum there are no bounds, as with the default 0 and 0.
			// Otherwise, out-of-range values are rejected and no event fires.
			if(Maximum <= Minimum || newValue >= Minimum && newValue <= Maximum)
			{
				Value = newValue;
				ValueChanged();
				return true;
			}
			else
			{
				return false;
			};
		}

		/// <summary>
		/// Method that is called value of numeric up down is changed.
		/// Method executes the change.
		/// </summary>
		public void ValueChanged()
		{
			if (OnValueChanged != null)
			{
				OnValueChanged(OwningGridTreeRow().GetDataObject(), this);
			};
		}

		/// <summary>
		/// Method that is called when mouse button is pressed down over the cell.
		/// Method sets value and timer for scrolling like mouse wheel of up down 
		/// control and calls base cell function. 
		/// </summary>
		protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
		{
			IsSpinUpClicked = false;
			IsSpinDownClicked = false;
			if (IsActive)
			{
				if (SpinUpRelativeRectangle.Contains(e.Location))
				{
					IsSpinUpClicked = true;
					ChangeValue(true);
				}
				else if (SpinDownRelativeRectangle.Contains(e.Location))
				{
					IsSpinDownClicked = true;
					ChangeValue(false);
				};

				if (IsSpinUpClicked || IsSpinDownClicked)
				{
					if (TimerMouse != null)
					{
						TimerMouse.Interval = TimerMouseIntervalFirst;
						TimerMouse.Start();
						IsTimerMouseSet = true;
					}
				};
			};
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Method that handles up down timer interval for scrolling mouse wheel.
		/// </summary>
		private void mouseTimer_Tick(object sender, EventArgs e)
		{
			if (IsActive)
			{
				TimerMouse.Interval = TimerMouseInterval;
				// The direction comes from the up flag, so any repeat that is not up counts as
				// down.
				ChangeValue(IsSpinUpClicked);
			};
		}

		/// <summary>
		/// Method that is called when mouse button is released if is pressed down over the cell.
		/// </summary>
		protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
		{
			if (IsTimerMouseSet)
			{
				if (TimerMouse != null)
				{
					TimerMouse.Stop();
				}
				IsTimerMouseSet = false;
			};
			IsSpinDownClicked = false;
			IsSpinUpClicked = false;
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Method that is called when mouse leaves the cell.
		/// Method sets both spin flags off.
		/// </summary>
		protected override void OnMouseLeave(int rowIndex)
		{
			IsSpinDownHot = false;
			IsSpinUpHot = false;
			base.OnMouseLeave(rowIndex);
		}

		/// <summary>
		/// Method that is called when mouse moves over cell.
		/// Method updates spin flags according to spin rectangle positions.
		/// </summary>
		protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
		{
			IsSpinDownHot = SpinDownRelativeRectangle.Contains(e.Location);
			IsSpinUpHot = SpinUpRelativeRectangle.Contains(e.Location);
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Method that sets grid NOT to keep selection.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
		{
			MyGridTreeRow.Grid.KeepSelection = false;
			base.OnKeyUp (e, rowIndex);
		}

		/// <summary>
		/// Method that sets value and keeps selection on grid according to key code.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
		{
			// KeepSelection stays on from key down until key up, so PageUp and PageDown can change
			// the whole selection.
			MyGridTreeRow.Grid.KeepSelection = true;
			if (e.KeyCode == Keys.Space)
			{
				bool flag = this.DataGridView.BeginEdit(false);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.PageUp)
			{
				ChangeValue(true);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.PageDown)
			{
				ChangeValue(false);
				e.Handled = true;
			}
			else
			{
				base.OnKeyDown(e, rowIndex);
			}
		}

		/// <summary>
		/// Method that displayes cell.
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
		}

		/// <summary>
		/// Paint function that draw this grid tree numeric up down cell. 
		/// </summary>
		protected override void Paint(Graphics graphics, Rectangle clipBounds,
			Rectangle cellBounds,
			int rowIndex,
			DataGridViewElementStates cellState,
			object value, object formattedValue,
			string errorText, DataGridViewCellStyle cellStyle,
			DataGridViewAdvancedBorderStyle advancedBorderStyle,
			DataGridViewPaintParts paintParts)
		{
			// Format the output for the desired number of decimal places.
			if (IsActive)
			{
				if (ViewPercent)
				{
					// In percent view the value is a fraction: 0.255 shows as "25.5%". Value must
					// hold a double whenever the cell is active.
					formattedValue = string.Format("{0:0.##}%", 100 * (double)Value);
				}
				else
				{
					formattedValue = string.Format("{0}", (double)Value);
				}
			};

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

			// Paint spin box of node numeric up down cell.
			if (IsActive)
			{
				PaintSpinBox(graphics, cellBounds, cellState);
			}
		}

		/// <summary>
		/// Paint function that draw spin box of this grid numeric up down cell. 
		/// </summary>
		private void PaintSpinBox(Graphics graphics,
			Rectangle cellBounds,
			DataGridViewElementStates cellState)
		{
			bool supported = ScrollBarRenderer.IsSupported;

			// Paint and update rectangle for spin up control.
			SpinUpRelativeRectangle = new Rectangle(
				cellBounds.Width - SpinWidth - 1,
				supported ? 0 : cellBounds.Height / 2 - SpinHeight,
				SpinWidth,
				supported ? cellBounds.Height / 2 : SpinHeight);
			Rectangle cellBoundsUp = new Rectangle(
				new Point(cellBounds.Left + SpinUpRelativeRectangle.Left, cellBounds.Top + SpinUpRelativeRectangle.Top),
				SpinUpRelativeRectangle.Size);

			// Paint and update rectangle for spin down control.
			PaintSpinButton(graphics, cellState, supported, cellBoundsUp, Properties.Resources.IMAGE_SpinUp, IsSpinUpClicked, IsSpinUpHot);
			SpinDownRelativeRectangle = new Rectangle(
				cellBounds.Width - SpinWidth - 1,
				cellBounds.Height / 2 - 1,
				SpinWidth,
				supported ? cellBounds.Height / 2 : SpinHeight);
			Rectangle cellBoundsDown = new Rectangle(
				new Point(cellBounds.Left + SpinDownRelativeRectangle.Left, cellBounds.Top + SpinDownRelativeRectangle.Top),
				SpinDownRelativeRectangle.Size);
			PaintSpinButton(graphics, cellState, supported, cellBoundsDown, Properties.Resources.IMAGE_SpinDown, IsSpinDownClicked, IsSpinDownHot);
		}

		/// <summary>
		/// Method for painting spin button.
		/// </summary>
		private void PaintSpinButton(Graphics graphics,
			DataGridViewElementStates cellState,
			bool fromStyle,
			Rectangle rectangle,
			Bitmap bitmap,
			bool isClicked,
			bool isHot)
		{
			if (fromStyle)
			{
				ButtonRenderer.DrawButton(
					graphics,
					rectangle,
					(isClicked ? System.Windows.Forms.VisualStyles.PushButtonState.Pressed :
					(isHot ? System.Windows.Forms.VisualStyles.PushButtonState.Hot : System.Windows.Forms.VisualStyles.PushButtonState.Normal)));
			}
			else
			{
				ControlPaint.DrawButton(
					graphics,
					rectangle,
					isClicked ? ButtonState.Pushed : ButtonState.Normal);
			};
			graphics.DrawImageUnscaled(bitmap, new Rectangle(
				new Point(rectangle.Left + (rectangle.Width - bitmap.Width) / 2,
					rectangle.Top + (rectangle.Height - bitmap.Height) / 2),
				bitmap.Size));
		}

		/// <summary>
		/// Method that changes cell value.
		/// </summary>
		private void ChangeValue(bool increase)
		{
			// The step is taken from the largest key at or below the value, or from Step when
			// there is none. When decreasing from exactly a key, the step of the range below that
			// key is used. With {10:5} and Step 1: 10 up gives 15, 10 down gives 9, and 12 down
			// gives 7.
			double val = (double)Value;
			double step = Step;
			if (StepUpChangeList.Count > 0)
			{
				foreach (double stepVal in StepUpChangeList.Keys)
				{
					if (stepVal - val > StepCompareEps)
					{
						break;
					};
					if (Math.Abs(stepVal - val) <= StepCompareEps && !increase)
					{
						break;
					};
					step = StepUpChangeList[stepVal];
				}
			};
			val += (increase ? 1 : -1) * step;
			if (SetValue(val))
			{
				// Every other active numeric cell selected in this column gets the same value
				// through SetValue. Each one checks its own range and fires its own event, but
				// none passes the value further.
				if (this.DataGridView.SelectedCells.Count > 1)
				{
					if (this.DataGridView.SelectedCells.Contains(this))
					{
						MyGridTreeRow.Grid.KeepSelection = true;
						foreach (DataGridViewCell cell in this.DataGridView.SelectedCells)
						{
							if (cell.ColumnIndex == this.ColumnIndex)
							{
								if (cell != this)
								{
									GridTreeNumericUpDown numUp = (cell as GridTreeNumericUpDown);
									if (numUp != null)
									{
										if(numUp.IsActive)
										{
											numUp.SetValue(val);
										}
									}
								}
							}
						};
					}
					else
					{
						MyGridTreeRow.Grid.KeepSelection = false;
					}
				}
			}
		}
	};
}
