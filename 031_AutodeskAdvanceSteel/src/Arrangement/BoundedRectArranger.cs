/*
 * Wraps a native arranger pointer as a managed BoundedRectArranger that adds no public members to
 * RegularArranger. Only code in this assembly can create one, through the internal constructor
 * that hands the pointer to the base. Both Dispose paths end in base.Dispose with the same flag,
 * and the true path reaches it through a finally block.
 */
using Autodesk.AdvanceSteel.Arrangement;

namespace Autodesk.AdvanceSteel.Arrangement
{
    // BoundedRectArranger.
    // =============================================================================
    public class BoundedRectArranger : RegularArranger
    // =============================================================================
    {
        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      BoundedRectArranger(ASObjectsAPI.Arranger* pNative) : base(pNative) { }
        private void                                                         Cleanup() { }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
