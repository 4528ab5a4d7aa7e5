using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ResultsExplorer.Dialog;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// The downloads of the results that the explorer draws, one a checked result: each completes its progress
    /// callback (whose subscribers read the result from the package) and leaves the manager; once the last one
    /// has left, the manager is empty and tells <see cref="OnFinalize"/>.
    /// </summary>
    public class DownloadCallbackManager
    {
        /// <summary>
        /// The download of one result of a package for one load case.
        /// </summary>
        public class AsyncDownload
        {
            private readonly DownloadCallbackManager manager;
            private readonly DialogProgressCallbackManager.Callback callback;
            private readonly Guid packageName;
            private readonly ElementId idLoadCase;
            private readonly int idPhysical;
            private readonly string physicalName;

            public AsyncDownload(DownloadCallbackManager manager, DialogProgressCallbackManager.Callback callback, Guid packageName, ElementId idLoadCase, int idPhysical, string physicalName)
            {
                this.manager = manager;
                this.callback = callback;
                this.packageName = packageName;
                this.idLoadCase = idLoadCase;
                this.idPhysical = idPhysical;
                this.physicalName = physicalName;
            }

            /// <summary>
            /// A package stored in the document is read at once: the callback completes here, then the download
            /// leaves the manager, also when a subscriber fails.
            /// </summary>
            public void Execute()
            {
                try
                {
                    callback.Complete(packageName, idLoadCase, idPhysical, physicalName);
                }
                finally
                {
                    manager.Remove(this);
                }
            }
        }

        private readonly List<AsyncDownload> pending = new List<AsyncDownload>();

        public List<AsyncDownload> Downloads { get; private set; } = new List<AsyncDownload>();

        public event EventHandler OnFinalize;

        public void Add(DialogProgressCallbackManager.Callback callback, Guid packageName, ElementId idLoadCase, int idPhysical, string physicalName)
        {
            AsyncDownload download = new AsyncDownload(this, callback, packageName, idLoadCase, idPhysical, physicalName);
            Downloads.Add(download);
            lock (pending)
            {
                pending.Add(download);
            }
        }

        public bool IsEmpty()
        {
            lock (pending)
            {
                return pending.Count == 0;
            }
        }

        private void Remove(AsyncDownload download)
        {
            bool isLast;
            lock (pending)
            {
                isLast = pending.Remove(download) && pending.Count == 0;
            }
            if (isLast)
            {
                OnFinalize?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
