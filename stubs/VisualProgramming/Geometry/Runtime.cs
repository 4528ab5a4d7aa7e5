// Stand-in for the visual-programming host's runtime attributes that mark how a node method is shown and run.
using System;
using System.Collections.Generic;

namespace Autodesk.DesignScript.Runtime
{
    /// <summary>Whether the host may re-run the node on its periodic update.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public class CanUpdatePeriodicallyAttribute : Attribute
    {
        public CanUpdatePeriodicallyAttribute(bool canUpdatePeriodically)
        {
            CanUpdatePeriodically = canUpdatePeriodically;
        }

        public bool CanUpdatePeriodically { get; }
    }

    /// <summary>The names of the node's output ports.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public class MultiReturnAttribute : Attribute
    {
        public MultiReturnAttribute(params string[] keys)
        {
            Keys = new List<string>(keys);
        }

        public IEnumerable<string> Keys { get; }
    }
}
