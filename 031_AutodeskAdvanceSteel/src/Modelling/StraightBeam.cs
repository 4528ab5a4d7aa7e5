/*
 * Managed wrapper for a native filer object tagged kStraightBeam, a Beam that adds no members and
 * is the base of UnfoldedStraightBeam. Type, IsKindOf and Accept add its tag and
 * visit_StraightBeam. Dispose(true) runs the empty Cleanup before the base call in a finally
 * block.
 */
using System;

using Autodesk.AdvanceSteel.Geometry;                       // tol
using Autodesk.AdvanceSteel.CADAccess;            // FilerObject
using Autodesk.AdvanceSteel.Modeler;

namespace Autodesk.AdvanceSteel.Modelling
{
    // StraightBeam.
    // =============================================================================
    public partial class StraightBeam : Beam
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kStraightBeam; }
        /// <summary>
        /// An UnfoldedStraightBeam asking for kStraightBeam fails its own check and gets true here.
        /// Other tags continue to Beam.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kStraightBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      StraightBeam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Internal parameterless constructor for use within this assembly when no native pointer
        /// is at hand.
        /// </summary>
        internal                                                             StraightBeam() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Subclasses that override Accept, as UnfoldedStraightBeam does, are not visited through
        /// visit_StraightBeam.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_StraightBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
