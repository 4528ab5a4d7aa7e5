/*
 * Revit database application whose startup installs a handler for resolving this assembly by its
 * own file name. Startup and shutdown both report success.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;

namespace Autodesk.Revit.DB.StructuralRibbon
{
	/// <summary>
	/// External application for Structural Ribbon
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	[Journaling(JournalingMode.NoCommandData)]
	public class Application : IExternalDBApplication
	{
		public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
		{
			return ExternalDBApplicationResult.Succeeded;
		}

		public ExternalDBApplicationResult OnStartup(ControlledApplication application)
		{
			// Adds the handler each time startup runs, and nothing here removes it.
			AssemblyResolver.Initialize();
			return ExternalDBApplicationResult.Succeeded;
		}
	}
}
