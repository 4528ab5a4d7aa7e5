// Stand-in for the host API: external events, run by the host when it is idle.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public class ExternalEvent
    {
        private static readonly List<ExternalEvent> raised = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }

        public bool IsPending { get { lock (raised) return raised.Contains(this); } }

        public static ExternalEvent Create(IExternalEventHandler handler) { return new ExternalEvent(handler); }

        public ExternalEventRequest Raise()
        {
            lock (raised)
            {
                if (raised.Contains(this)) return ExternalEventRequest.Pending;
                raised.Add(this);
                return ExternalEventRequest.Accepted;
            }
        }

        public void Dispose() { lock (raised) raised.Remove(this); }

        /// <summary>Called by the host program when it is idle: runs each raised event once.</summary>
        public static int RunRaised(UIApplication app)
        {
            ExternalEvent[] due;
            lock (raised) { due = raised.ToArray(); raised.Clear(); }
            foreach (var e in due) e.handler.Execute(app);
            return due.Length;
        }
    }
}
