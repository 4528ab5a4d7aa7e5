using System.Diagnostics;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Paces the execution of queued tasks on idling (SteelModelManager): Process says yes once the
    /// delay has passed since the last yes or reset, and starts the delay again.
    /// </summary>
    internal class DelayedTaskExecutionTimer
    {
        private readonly long _delayMilliseconds;
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        internal DelayedTaskExecutionTimer(long delayMilliseconds)
        {
            _delayMilliseconds = delayMilliseconds;
        }

        internal bool Process()
        {
            if (_watch.ElapsedMilliseconds < _delayMilliseconds)
            {
                return false;
            }
            _watch.Restart();
            return true;
        }

        internal void Reset()
        {
            _watch.Restart();
        }
    }
}
