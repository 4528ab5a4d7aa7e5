using System;
using Autodesk.Revit.DB;
using ResultsExplorer.Dialog;

namespace ResultsExplorer.Explorer
{
	/// <summary>
	/// Identifies results: the project (document), the model, the analysis (results package) and, when known,
	/// the result and the load case.
	/// </summary>
	public class NitrogenId
	{
		public string Project { get; set; }
		public string Model { get; set; }
		public Guid AnalysisGuid { get; set; }
		public string AnalysisName { get; set; }
		public string Result { get; set; }
		public ElementId LoadCase { get; set; }

		/// <summary>
		/// The id of what is chosen in the dialog: the project, and the view's model, analysis and load case.
		/// </summary>
		public static NitrogenId GetSelected(DialogDataProject project, DialogDataView view)
		{
			NitrogenId id = new NitrogenId();
			if (project != null)
				id.Project = project.Id;
			if (view != null)
			{
				id.Model = view.SelectedModelId;
				id.AnalysisGuid = view.SelectedAnalysisId;
				id.LoadCase = view.SelectedLoadCaseId;
			}
			return id;
		}

		public static bool IsNullOrEmpty(NitrogenId id)
		{
			return id == null || String.IsNullOrEmpty(id.Project);
		}
	}
}
