// Stand-in for the host API: the host application as a DB-level add-in sees it.
using System;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class ControlledApplication
    {
        /// <summary>The host's version numbers come from the settings HOST_VERSION_NUMBER and HOST_SUBVERSION_NUMBER.</summary>
        public ControlledApplication()
        {
            VersionNumber = Environment.GetEnvironmentVariable("HOST_VERSION_NUMBER") ?? "2022";
            SubVersionNumber = Environment.GetEnvironmentVariable("HOST_SUBVERSION_NUMBER") ?? "2022.1";
            Session = this;
        }

        public string VersionNumber { get; }

        /// <summary>Raised when the host is idle (the host program's `idle`).</summary>
        public event EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs> Idling;

        internal void RaiseIdling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs args) { Idling?.Invoke(sender, args); }

        public string SubVersionNumber { get; }

        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        /// <summary>Raised by the host program once every add-in has started.</summary>
        public void RaiseApplicationInitialized()
        {
            ApplicationInitialized?.Invoke(this, new ApplicationInitializedEventArgs());
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class ApplicationInitializedEventArgs : EventArgs
    {
    }
}
