// Stand-in for the host API: external events, run by the host when it is idle.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
    }

    public class ExternalEvent
    {
        private static readonly List<ExternalEvent> raised = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) { return new ExternalEvent(handler); }

        /// <summary>Asks the host to run the handler when it is next idle; an event already raised stays raised once.</summary>
        public void Raise()
        {
            lock (raised) if (!raised.Contains(this)) raised.Add(this);
        }

        /// <summary>A disposed event no longer runs, even when raised before.</summary>
        public void Dispose()
        {
            lock (raised) raised.Remove(this);
        }

        /// <summary>Called by the host program when it is idle: runs each raised event once.</summary>
        public static void RunRaised(UIApplication app)
        {
            ExternalEvent[] due;
            lock (raised) { due = raised.ToArray(); raised.Clear(); }
            foreach (var e in due)
            {
                // A failing handler is reported, and the other raised events still run.
                try { e.handler.Execute(app); }
                catch (System.Exception x) { System.Console.WriteLine("error: " + x.Message); }
            }
        }
    }
}
