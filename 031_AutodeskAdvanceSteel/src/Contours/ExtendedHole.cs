/*
 * Exposes four settings of a native extended hole as read-write properties on top of Hole. Each
 * accessor casts the inherited m_pNative to ASObjectsAPI.ExtendedHole* and calls the matching
 * static method of ExtendedHoleGetSetMethods. Reads and writes therefore go straight to the native
 * object, with no managed copy kept. The cast relies on the pointer given to the internal
 * constructor being an extended hole.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;


namespace Autodesk.AdvanceSteel.Contours
{
    // ExtendedHole.
    // =============================================================================
    public class ExtendedHole : Hole
    // =============================================================================
    {
        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      ExtendedHole(ASObjectsAPI.Hole* pNative) : base(pNative) { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// GC.KeepAlive(this) after each native call keeps this wrapper reachable until the call
        /// returns. This stops the garbage collector from collecting or finalizing it while the raw
        /// pointer taken from it is still in use.
        /// </summary>
        public unsafe double                                                 Alpha_e { get { double val = ExtendedHoleGetSetMethods.Alpha_e((ASObjectsAPI.ExtendedHole*)m_pNative); GC.KeepAlive(this); return val; } set { ExtendedHoleGetSetMethods.Alpha_e((ASObjectsAPI.ExtendedHole*)m_pNative, value); GC.KeepAlive(this); } }
        public unsafe double                                                 SunkDepth { get { double val = ExtendedHoleGetSetMethods.SunkDepth((ASObjectsAPI.ExtendedHole*)m_pNative); GC.KeepAlive(this); return val; } set { ExtendedHoleGetSetMethods.SunkDepth((ASObjectsAPI.ExtendedHole*)m_pNative, value); GC.KeepAlive(this); } }
        public unsafe double                                                 HeadDiameter { get { double val = ExtendedHoleGetSetMethods.HeadDiameter((ASObjectsAPI.ExtendedHole*)m_pNative); GC.KeepAlive(this); return val; } set { ExtendedHoleGetSetMethods.HeadDiameter((ASObjectsAPI.ExtendedHole*)m_pNative, value); GC.KeepAlive(this); } }
        /// <summary>
        /// Same pass-through pattern as the double properties, carrying a bool.
        /// </summary>
        public unsafe bool                                                   IsTappingRight { get { bool val = ExtendedHoleGetSetMethods.IsTappingRight((ASObjectsAPI.ExtendedHole*)m_pNative); GC.KeepAlive(this); return val; } set { ExtendedHoleGetSetMethods.IsTappingRight((ASObjectsAPI.ExtendedHole*)m_pNative, value); GC.KeepAlive(this); } }


        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
