/*
 * Keeps the most recently constructed instance in the static Current property so other code can
 * reach its creating thread's dispatcher.
 */
using System.Windows.Threading;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    class ProviderDispatcher : DispatcherObject
    {
        public ProviderDispatcher()
        {
            Current = this;
        }

        public static ProviderDispatcher Current
        {
			get;
			private set;
        }

    
    }
}
