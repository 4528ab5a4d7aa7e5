using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// An instance of this type is passed to an ACTION event.
    /// </summary>
    public class ProviderActionArguments
    {
        /// <summary>
        /// The Document unique Id
        /// </summary>
        public string DocumentUniqueId { get; set; }
        /// <summary>
        /// A collection of descriptors, typically indicating which ones were changed.
        /// </summary>
        public List<ResultsPackageDescriptor> Descriptors { get; set; }
        /// <summary>
        /// Whatever object, may be used to communicate parameters for the event.
        /// </summary>
        public object Object { get; set; }
    }
}
