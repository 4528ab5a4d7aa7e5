using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// The dialog's data for one project (document): its models, their analyses (results packages) with their
	/// parameters, and for each analysis its load cases, envelopes and units; the styles of each visualisation.
	/// </summary>
	public class DialogDataProject
	{
		/// <summary>
		/// What the dialog shows of an analysis beside its name.
		/// </summary>
		public class AnalysisParameters
		{
			public string ProfileName { get; set; }
			public string DeadLoadCaseName { get; set; }
			public string AnalysisInfo { get; set; }
		}

		public string Id { get; set; }
		public string Name { get; set; }

		/// <summary>Model id → model name.</summary>
		public Dictionary<string, string> DataModel { get; set; }
		/// <summary>Model id → (analysis id → analysis name).</summary>
		public Dictionary<string, Dictionary<Guid, string>> DataAnalysis { get; set; }
		public Dictionary<Guid, AnalysisParameters> DataAnalysisParameters { get; set; }
		/// <summary>Analysis id → (load case id → load case name).</summary>
		public Dictionary<Guid, Dictionary<ElementId, string>> DataLoadCase { get; set; }
		/// <summary>Analysis id → (load case id → envelope kind).</summary>
		public Dictionary<Guid, Dictionary<ElementId, int>> DataEnvelope { get; set; }
		/// <summary>Analysis id → (measure → its units, each with its multiplier; the first is the default).</summary>
		public Dictionary<Guid, Dictionary<int, List<KeyValuePair<string, double>>>> DataUnits { get; set; }
		/// <summary>Visualisation id → the names of its display styles.</summary>
		public Dictionary<int, List<string>> DataStyle { get; set; }
		public double MaxDiagramLenght { get; set; }

		public DialogDataProject()
		{
			Id = String.Empty;
			Name = String.Empty;
			DataModel = new Dictionary<string, string>();
			DataAnalysis = new Dictionary<string, Dictionary<Guid, string>>();
			DataAnalysisParameters = new Dictionary<Guid, AnalysisParameters>();
			DataLoadCase = new Dictionary<Guid, Dictionary<ElementId, string>>();
			DataEnvelope = new Dictionary<Guid, Dictionary<ElementId, int>>();
			DataUnits = new Dictionary<Guid, Dictionary<int, List<KeyValuePair<string, double>>>>();
			DataStyle = new Dictionary<int, List<string>>();
		}

		/// <summary>
		/// A project is valid when it is identified and holds at least one model with its analyses.
		/// </summary>
		public bool IsValid()
		{
			return !String.IsNullOrEmpty(Id) && DataModel != null && DataModel.Count > 0 && DataAnalysis != null
				&& DataLoadCase != null && DataUnits != null && DataStyle != null;
		}

		public static bool IsNullOrEmpty(DialogDataProject project)
		{
			return project == null || String.IsNullOrEmpty(project.Id);
		}
	}
}
