using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// Runs the explorer's pending external action when the host raises its external event.
    /// </summary>
    public class ExternalEventHandler : IExternalEventHandler
    {
        private readonly Action<UIApplication> execute;

        public ExternalEventHandler(Action<UIApplication> execute)
        {
            this.execute = execute;
        }

        public void Execute(UIApplication app)
        {
            execute(app);
        }
    }

    /// <summary>
    /// Runs the dialog's work in the host's API context: each action handed to <see cref="Execute"/> is queued
    /// and run, in order, the next time the host runs its external events.
    /// </summary>
    public class ResultsBuilderExternalEvent : IExternalEventHandler
    {
        private readonly Queue<Action> actions = new Queue<Action>();
        private readonly ExternalEvent externalEvent;

        public ResultsBuilderExternalEvent()
        {
            externalEvent = ExternalEvent.Create(this);
        }

        public void Execute(Action action)
        {
            lock (actions)
            {
                actions.Enqueue(action);
            }
            externalEvent.Raise();
        }

        public void Execute(UIApplication app)
        {
            while (true)
            {
                Action action;
                lock (actions)
                {
                    if (actions.Count == 0)
                        return;
                    action = actions.Dequeue();
                }
                action();
            }
        }
    }
}
