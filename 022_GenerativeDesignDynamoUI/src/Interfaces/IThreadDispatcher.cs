using System;

namespace GenerativeDesign.Dynamo.Interfaces.Dispatcher
{
    /// <summary>
    /// Runs an action on the thread that owns the panel.
    /// </summary>
    public interface IThreadDispatcher
    {
        void Execute(Action action);
    }
}
