using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// Orders results packages as the dialog lists them: by model name, then by analysis name.
	/// </summary>
	public class CustomResultsPackageComparer : IComparer<ResultsPackage>
	{
		public int Compare(ResultsPackage x, ResultsPackage y)
		{
			return CustomResultsPackageDescriptorComparer.Compare(x?.ModelName, x?.AnalysisName, y?.ModelName, y?.AnalysisName);
		}
	}

	/// <summary>
	/// Orders the descriptors of results packages as the dialog lists them: by model name, then by analysis name.
	/// </summary>
	public class CustomResultsPackageDescriptorComparer : IComparer<ResultsPackageDescriptor>
	{
		public int Compare(ResultsPackageDescriptor x, ResultsPackageDescriptor y)
		{
			return Compare(x?.ModelName, x?.AnalysisName, y?.ModelName, y?.AnalysisName);
		}

		internal static int Compare(string modelX, string analysisX, string modelY, string analysisY)
		{
			int result = String.Compare(modelX, modelY, StringComparison.CurrentCultureIgnoreCase);
			return result != 0 ? result : String.Compare(analysisX, analysisY, StringComparison.CurrentCultureIgnoreCase);
		}
	}
}
