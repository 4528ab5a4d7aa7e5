/*
 * Middle layer between Arranger and BoundedRectArranger, CircleArranger and RectangularArranger,
 * each of which passes its native Arranger pointer through here unchanged. It adds no public
 * members. Both constructors are protected, so it cannot be created directly, only through a
 * subclass.
 */
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Arrangement
{
    // RegularArranger.
    // =============================================================================
    public class RegularArranger : Arranger
    // =============================================================================
    {
        // Construction
        //-------------------------------------------------------------------
        protected unsafe                                                     RegularArranger(ASObjectsAPI.Arranger* pNative) : base(pNative) { }
        /// <summary>
        /// For subclasses that start without a native pointer; it implicitly calls Arranger's
        /// parameterless constructor.
        /// </summary>
        protected                                                            RegularArranger() { }
        /// <summary>
        /// Runs inside the try of Dispose(true). It is empty, so this level does no work of its own
        /// before the base call.
        /// </summary>
        private void                                                         Cleanup() { }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }


    };
};
