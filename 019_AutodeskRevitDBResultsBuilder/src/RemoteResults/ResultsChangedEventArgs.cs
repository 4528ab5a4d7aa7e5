using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// The arguments for the ResultsChanged event.
    /// </summary>
    public class ResultsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor    
        /// </summary>
        /// <param name="action">
        /// The ChangedAction
        /// </param>
        public ResultsChangedEventArgs(ChangedAction action)
    	{
            // Assignments.
            this.Action = action;
        }

        /// <summary>
        /// The document where the results changed.
        /// </summary>
        public Document Document { get; set; }

        /// <summary>
        /// The action that forces the change.
        /// </summary>
        public ChangedAction Action { get; private set; }

        /// <summary>
        /// If the action is Added the new descriptors.
        /// If the action is Removed the removed descriptors.
        /// If the action is available, the original descriptor.
        /// If the action is unavailable, then this is just the name of the package to be removed.
        /// </summary>
        public ICollection<ResultsPackageDescriptor> Descriptors { get; set; }

        /// <summary>
        /// When the action is Provider, this means a provider has become
        /// unavailable due to input/output error or file access,
        /// or that provider has supplemental data for any or all already available descriptors.
        /// </summary>
        public IResultsProvider Provider { get; set; }

        /// <summary>
        /// Results packages (load and unload of new results).
        /// </summary>
        public ICollection<ResultsPackage> Packages { get; set; }
    }
}
