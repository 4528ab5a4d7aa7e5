/*
 * Starts the results workflow from Revit. Each Execute overload takes the active document, builds
 * an Executor for it, runs it with a results Guid and reports success. OnSelectedResults passes
 * any assigned ResultsExplorer callback to Executor.Instance, then raises SelectedResults with the
 * item's Guid.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;


namespace ResultsManager
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Command : IExternalCommand
    {
        /// <summary>
        /// Static, so one callback is shared by every Command instance and stays set between
        /// command runs.
        /// </summary>
        public static Action ResultsExplorer;
        public static event EventHandler<SelectedResultsEventArgs> SelectedResults;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Run(commandData.Application.ActiveUIDocument.Document);
            return Result.Succeeded;
        }

        /// <summary>
        /// Not part of IExternalCommand; lets a caller pass the results Guid directly.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, Guid selectedResults)
        {
            Run(commandData.Application.ActiveUIDocument.Document, selectedResults);
            return Result.Succeeded;
        }

        public static void Run(Document revitDocument)
        {
            var executor = Executor.Create(revitDocument);
            // Guid.Empty is passed because this overload receives no results Guid.
            executor.Run(Guid.Empty);
        }

        public static void Run(Document revitDocument, Guid selectedResults)
        {
            var executor = Executor.Create(revitDocument);
            executor.Run(selectedResults);
        }

        internal static void OnSelectedResults(object sender, Guid itemGUID)
        {
            if (ResultsExplorer != null) Executor.Instance.TotalEventsExecute("OnSelectedResultsExplorer",
                ResultsExplorer, null, true);
            // The null-conditional call skips raising the event when nothing is subscribed.
            SelectedResults?.Invoke(sender, new SelectedResultsEventArgs(itemGUID));
        }
    }

    public class SelectedResultsEventArgs : EventArgs
    {
        public SelectedResultsEventArgs(Guid itemGuid)
        {
            SelectedResultsGuid = itemGuid;
        }

        /// <summary>
        /// The setter is internal, so only this assembly can change the Guid after construction.
        /// </summary>
        public Guid SelectedResultsGuid { get; internal set; }
    }
}
