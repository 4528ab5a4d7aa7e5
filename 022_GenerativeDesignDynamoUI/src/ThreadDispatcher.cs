using System;
using System.Windows.Threading;
using GenerativeDesign.Dynamo.Interfaces.Dispatcher;

namespace GenerativeDesign.Dynamo.UI
{
    /// <summary>
    /// Runs actions on the thread that created it (the panel's thread): at once when called there, else through
    /// that thread's dispatcher.
    /// </summary>
    public class ThreadDispatcher : IThreadDispatcher
    {
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public void Execute(Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }
    }
}
