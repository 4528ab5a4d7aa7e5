using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// The dialog's data for one view: the model, analysis and load case chosen, the result tree with what is
	/// checked and expanded in it, the header and structure files and the axes shown.
	/// </summary>
	public class DialogDataView
	{
		public string SelectedModelId { get; set; }
		public Guid SelectedAnalysisId { get; set; }
		public ElementId SelectedLoadCaseId { get; set; }

		public List<DialogGridTreeResult> Result { get; set; }

		public DialogGridTreeFile Header { get; set; }
		public DialogGridTreeFile Structure { get; set; }

		/// <summary>Show the global axes.</summary>
		public DialogGridTreeResult GlobalSystem { get; set; }
		/// <summary>Show the local axes of bars.</summary>
		public DialogGridTreeResult LocalSystem { get; set; }
		/// <summary>Show the span direction (local axes) of surfaces.</summary>
		public DialogGridTreeResult SpanDirection { get; set; }

		public DialogDataView()
		{
			SelectedModelId = null;
			SelectedAnalysisId = Guid.Empty;
			Result = new List<DialogGridTreeResult>();
			Header = new DialogGridTreeFile();
			Structure = new DialogGridTreeFile();
			GlobalSystem = new DialogGridTreeResult(String.Empty, null);
			LocalSystem = new DialogGridTreeResult(String.Empty, null);
			SpanDirection = new DialogGridTreeResult(String.Empty, null);
		}

		/// <summary>
		/// A view is valid when a model (a package stored in the document names none: "") and an analysis are
		/// chosen and it holds a result tree.
		/// </summary>
		public bool IsValid()
		{
			return SelectedModelId != null && SelectedAnalysisId != Guid.Empty && Result != null;
		}

		public static bool IsNullOrEmpty(DialogDataView view)
		{
			return view == null || view.SelectedModelId == null;
		}

		/// <summary>The available physical results checked in the tree.</summary>
		public List<DialogGridTreeResult> GetCheckedResults()
		{
			List<DialogGridTreeResult> results = new List<DialogGridTreeResult>();
			Visit(Result, r => { if (r.IsPhysical && r.IsChecked) results.Add(r); });
			return results;
		}

		/// <summary>The physical ids of the checked results.</summary>
		public List<int> GetCheckedResultIds()
		{
			List<int> ids = new List<int>();
			foreach (DialogGridTreeResult result in GetCheckedResults())
				ids.Add(result.IdPhysical);
			return ids;
		}

		/// <summary>The measure ids of the expanded entries.</summary>
		public List<int> GetExpandedNodeIds()
		{
			List<int> ids = new List<int>();
			Visit(Result, r => { if (r.IsParent && r.IsExpanded) ids.Add(r.IdMeasure); });
			return ids;
		}

		/// <summary>The group ids of the collapsed groups (entries without a measure).</summary>
		public List<int> GetNoExpandedGroup()
		{
			List<int> ids = new List<int>();
			Visit(Result, r => { if (r.IsParent && !r.IsExpanded && r.IdMeasure == 0) ids.Add(r.IdGroup); });
			return ids;
		}

		private static void Visit(List<DialogGridTreeResult> results, Action<DialogGridTreeResult> action)
		{
			if (results == null)
				return;
			foreach (DialogGridTreeResult result in results)
			{
				if (result == null || !result.IsAvailable)
					continue;
				action(result);
				Visit(result.Children, action);
			}
		}
	}
}
