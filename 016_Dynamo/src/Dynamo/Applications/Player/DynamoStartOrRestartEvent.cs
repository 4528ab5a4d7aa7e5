/*
 * Wraps a Revit external event so that Raise can request the next player item from any thread.
 * Revit later calls Execute with a UIApplication, and Execute forwards it to the player
 * application under a lock.
 */
using Autodesk.Revit.UI;


namespace Dynamo.Applications.Player
{
    class DynamoStartOrRestartEvent : IExternalEventHandler
    {
        private readonly ExternalEvent _exEvent;

        RevitPlayerApplication DynamoPlayerApplication { get; }
        private readonly object _opLock = new object();

        public DynamoStartOrRestartEvent(RevitPlayerApplication app)
        {
            this.DynamoPlayerApplication = app;
            _exEvent = ExternalEvent.Create(this);
        }

        public void Raise()
        {
            _exEvent.Raise();
        }

        public string GetName()
        {
            return "${HostApp} RevitPlayer DynamoStartOrRestartEvent";
        }

        public void Execute(UIApplication uiApp)
        {
            // The lock keeps two Execute calls from running ExecuteNextPlayerItem at the same
            // time.
            lock (_opLock)
            {
                this.DynamoPlayerApplication.ExecuteNextPlayerItem(uiApp);
            }
        }
    }
}
