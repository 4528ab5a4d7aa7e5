using System;
using System.Windows.Forms;
using ResultsExplorer.GridTree;

namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// Brings the progress of downloads, reported on other threads, to the dialog: the progress cell is set and
	/// the dialog repainted on the dialog's own thread.
	/// </summary>
	public class DialogRemoteCallback
	{
		private readonly Control owner;

		public DialogRemoteCallback(Control owner)
		{
			this.owner = owner;
		}

		public void SetProgress(IGridTreeProgressCell cell, double percent)
		{
			if (cell == null || owner == null || owner.IsDisposed)
				return;
			Action set = () =>
			{
				cell.SetProgress(percent);
				owner.Invalidate(true);
			};
			if (owner.InvokeRequired)
				owner.BeginInvoke(set);
			else
				set();
		}
	}
}
