// Stand-in for the visual-programming host's runtime attributes that mark how a node method is shown and run.
using System;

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
}
