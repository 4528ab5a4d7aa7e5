using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LaunchFormIt
{
    /// <summary>
    /// The add-in's start: overrides the host command, and hands the document and view changes to the links that
    /// LaunchFormItCommand keeps: a closing document stops its links, a document saved under a new name sends the
    /// name, and when the host is idle the active 3D view's orientation is sent.
    /// </summary>
    public class LaunchFormItApp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            LaunchFormItCommand.BindCommand(application);
            application.ControlledApplication.DocumentClosing += (sender, e) => LaunchFormItCommand.OnDocumentClosing(e.Document);
            application.ControlledApplication.DocumentSavedAs += (sender, e) => LaunchFormItCommand.OnDocumentNameChanged(e.Document);
            application.Idling += OnIdling;
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            application.Idling -= OnIdling;
            return Result.Succeeded;
        }

        private static void OnIdling(object sender, IdlingEventArgs e)
        {
            UIDocument docUI = (sender as UIApplication)?.ActiveUIDocument;
            if (docUI != null && docUI.ActiveGraphicalView is View3D view3D)
            {
                LaunchFormItCommand.UpdateViewOrientation3D(docUI, view3D.GetOrientation());
            }
        }
    }
}
