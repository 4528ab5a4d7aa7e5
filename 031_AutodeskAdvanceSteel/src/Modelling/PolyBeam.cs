/*
 * Managed wrapper for a native filer object tagged kPolyBeam, a Beam with shortcuts for its
 * polyline and continuity queries. GetPolyline() passes false to its overload, and IsContinuous()
 * supplies a fixed tolerance. Type, IsKindOf and Accept add this tag and visit_PolyBeam.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;            // FilerObject
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    // PolyBeam.
    // =============================================================================
    public partial class PolyBeam : Beam
    // =============================================================================
    {
        /// <summary>
        /// Two modes with the explicit values 0 and 1. kKeepOrientation is the default value of the
        /// enum.
        /// </summary>
        public enum                                                          eOrientation
        {
            kKeepOrientation    = 0,
            kKeepContinuity     = 1,
        };

        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kPolyBeam; }
        /// <summary>
        /// Decides kPolyBeam and leaves other tags to Beam.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kPolyBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      PolyBeam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        internal                                                             PolyBeam() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Calls the overload with false; call that overload directly with true for the other
        /// behaviour.
        /// </summary>
        public Polyline3d                                                    GetPolyline() { return GetPolyline(false); }
        /// <summary>
        /// Builds a Tol with 1E-06 for both of its values on every call. Code that needs a
        /// different tolerance must call the overload that takes a Tol.
        /// </summary>
        public bool                                                          IsContinuous()
        {
            return IsContinuous(new Tol(1E-06, 1E-06));
        }

        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_PolyBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
