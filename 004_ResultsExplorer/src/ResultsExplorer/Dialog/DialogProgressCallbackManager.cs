using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ResultsExplorer.GridTree;

namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// The progress callbacks of the results being downloaded, one a result row of the dialog: each shows its
	/// download's progress in the row's progress cell and tells its subscribers when the download completes.
	/// </summary>
	public class DialogProgressCallbackManager
	{
		public delegate void CompletingHandler(Callback progressCallback, Guid packageName, ElementId idLoadCase = null, int idPhysical = 0, string physicalName = null);

		/// <summary>
		/// The progress callback of one result.
		/// </summary>
		public class Callback
		{
			private readonly DialogRemoteCallback remote;
			private readonly IGridTreeProgressCell cell;

			public Callback(DialogRemoteCallback remote, IGridTreeProgressCell cell)
			{
				this.remote = remote;
				this.cell = cell;
			}

			public event CompletingHandler OnCompleting;

			public void SetProgress(double percent)
			{
				if (remote != null)
					remote.SetProgress(cell, percent);
			}

			/// <summary>
			/// The download is complete: the progress is full and the subscribers read the result.
			/// </summary>
			public void Complete(Guid packageName, ElementId idLoadCase, int idPhysical, string physicalName)
			{
				SetProgress(100);
				OnCompleting?.Invoke(this, packageName, idLoadCase, idPhysical, physicalName);
			}
		}

		public List<Callback> Callbacks { get; private set; } = new List<Callback>();

		public Callback CreateProgressCallback(DialogRemoteCallback remote, IGridTreeProgressCell cell)
		{
			Callback callback = new Callback(remote, cell);
			Callbacks.Add(callback);
			return callback;
		}
	}
}
