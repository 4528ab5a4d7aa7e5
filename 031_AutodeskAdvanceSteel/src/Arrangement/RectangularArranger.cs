/*
 * Managed RectangularArranger over a native arranger pointer. It has no public members beyond
 * RegularArranger, and only this assembly can build one.
 */
using Autodesk.AdvanceSteel.Arrangement;

namespace Autodesk.AdvanceSteel.Arrangement
{
    // RectangularArranger.
    // =============================================================================
    public class RectangularArranger : RegularArranger
    // =============================================================================
    {
        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      RectangularArranger(ASObjectsAPI.Arranger* pNative) : base(pNative) { }
        /// <summary>
        /// Called by Dispose(true) before the base call. Its body is empty, and the finally block
        /// around base.Dispose(true) would still run if it ever threw.
        /// </summary>
        private void                                                         Cleanup() { }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
