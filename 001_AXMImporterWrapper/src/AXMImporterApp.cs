using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;

namespace AXMImporterWrapper
{
    /// <summary>
    ///   A IExternalDBApplication object to Register and Unregister an IDataExecutionServer object.
    /// </summary>
    public class AXMImporterApp : IExternalDBApplication
    {
        private bool hasFailureHandler = false;
        private AXMServer defaultServer = null;
        /// <summary>
        /// **This is a method from IExternalDBApplication**
        /// </summary>
        public ExternalDBApplicationResult OnStartup(
          Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            // Subscriptions are made once per session and never removed; OnShutdown does not
            // detach them.
            application.ApplicationInitialized += new EventHandler<ApplicationInitializedEventArgs>(this.OnApplicationInitialized);
            application.DocumentChanged += new EventHandler<DocumentChangedEventArgs>(Application_DocumentChanged);
            application.FileImporting += new EventHandler<FileImportingEventArgs>(this.Application_FileImporting);
            application.FileImported += new EventHandler<FileImportedEventArgs>(this.Application_FileImported);
            return ExternalDBApplicationResult.Succeeded;
        }
        /// <summary>
        /// **This is a method from IExternalDBApplication**
        /// </summary>
        public ExternalDBApplicationResult OnShutdown(
          Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Registers a default server for handling AXM import service.
        /// </summary>
        /// <param name="sender">The application that raised the event.</param>
        /// <param name="eventArgs">Event arguments of the ApplicationInitialized event.</param>
        private void OnApplicationInitialized(object sender, EventArgs eventArgs)
        {
            // The service is looked up only after the host finishes initializing, so this runs
            // once rather than at OnStartup.
            SingleServerService importerService = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.AXMImporterService) as SingleServerService;
            if (importerService != null)
            {
                // The same server instance is used for every import, so its cached file state and
                // EdgeGenerator carry over between imports.
                defaultServer = new AXMServer();
                importerService.AddServer(defaultServer);
                importerService.SetActiveServer(defaultServer.GetServerId());
            }
            else
            {
                // With no importer service this throws, so no server is registered and
                // defaultServer stays null for later imports.
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Failed to get AXM importer service.");
            }
        }

        private void Application_FileImporting(object sender, FileImportingEventArgs e)
        {
            if (e.Format == ImportExportFileFormat.FormIt)
            {
                // The flag keeps the static failure handler from being attached twice; a second
                // attach would run it twice per failure pass.
                if (!hasFailureHandler)
                {
                    hasFailureHandler = true;
                    e.Document.Application.FailuresProcessing += FailureHandler.FailuresProcessing;
                }
                else
                {
                    // Reaching here means an earlier import left the handler attached; it is only
                    // logged and stays attached once.
                    ErrorUtils.log("Failure handler is not unregistered somewhere.");
                }
            }
        }
        
        private void Application_FileImported(object sender, FileImportedEventArgs e)
        {
            if (e.Format != ImportExportFileFormat.FormIt)
            {
                return;
            }

            // This runs before the failed-import check below, so it also gets an invalid instance
            // id when the import failed.
            RevitAPIUtils.Create2DEdges(e.Document, e.ImportedInstanceId, defaultServer.EdgeGenerator);

            if (!string.IsNullOrWhiteSpace(e.Path))
            {
                RevitAPIUtils.cleanTempFolder(e.Path);
            }

            // If we fail to import AXM, we need to unregister failure handler.
            if (e.ImportedInstanceId == ElementId.InvalidElementId && hasFailureHandler)
            {
                hasFailureHandler = false;
                e.Document.Application.FailuresProcessing -= FailureHandler.FailuresProcessing;
            }
        }

        private void Application_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            // Any document change after an import detaches the handler, so warnings are filtered
            // only for the one transaction that follows the import.
            if (hasFailureHandler)
            {
                // Make sure we fail if someday AXM importer is not the only one that can import AXM.
                hasFailureHandler = false;
                e.GetDocument().Application.FailuresProcessing -= FailureHandler.FailuresProcessing;
            }
        }
    }
}
