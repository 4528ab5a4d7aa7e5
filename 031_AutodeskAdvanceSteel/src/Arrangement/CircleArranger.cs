/*
 * Wraps a native arranger pointer as a managed CircleArranger that adds no members to
 * RegularArranger and can be constructed only inside this assembly.
 */
using Autodesk.AdvanceSteel.Arrangement;

namespace Autodesk.AdvanceSteel.Arrangement
{
    // CircleArranger.
    // =============================================================================
    public class CircleArranger : RegularArranger
    // =============================================================================
    {
        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      CircleArranger(ASObjectsAPI.Arranger* pNative) : base(pNative) { }
        /// <summary>
        /// Dispose(true) runs this first. It is empty, and because base.Dispose(true) sits in a
        /// finally block, the base release would still happen if this threw.
        /// </summary>
        private void                                                         Cleanup() { }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
