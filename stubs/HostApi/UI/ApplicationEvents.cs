// Stand-in for the host API: the UI application's view and closing events, its selection, and the
// application object behind it. The host program raises the events.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.UI
{
    public partial class UIControlledApplication
    {
        private UIApplication uiApplication;

        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        public event EventHandler<ApplicationClosingEventArgs> ApplicationClosing;

        /// <summary>A UI application over this session (its Application gives the session object).</summary>
        public UIApplication getUIApplication()
        {
            return uiApplication ?? (uiApplication = new UIApplication { controlledApplication = this });
        }

        /// <summary>Raised by the host program when a document's view becomes the active one.</summary>
        public void RaiseViewActivated(UIApplication sender, View previous, View current)
        {
            ViewActivated?.Invoke(sender, new ViewActivatedEventArgs(previous, current));
        }

        /// <summary>Raised by the host program before it shuts the add-ins down.</summary>
        public void RaiseApplicationClosing(UIApplication sender)
        {
            ApplicationClosing?.Invoke(sender, new ApplicationClosingEventArgs());
        }
    }

    public partial class UIApplication
    {
        private Application application;

        public Application Application => application ?? (application = new Application());
    }

    public partial class UIDocument
    {
        private Selection.Selection selection;

        public Selection.Selection Selection => selection ?? (selection = new Selection.Selection());
    }
}

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>The elements selected in a document's view.</summary>
    public class Selection
    {
        private readonly List<ElementId> ids = new List<ElementId>();

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            ids.Clear();
            ids.AddRange(elementIds);
        }

        public ICollection<ElementId> GetElementIds() { return new List<ElementId>(ids); }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        public ViewActivatedEventArgs(View previous, View current) { PreviousActiveView = previous; CurrentActiveView = current; }

        public View PreviousActiveView { get; }

        public View CurrentActiveView { get; }

        public Document Document => CurrentActiveView.Document;
    }

    public class ApplicationClosingEventArgs : EventArgs
    {
    }
}
