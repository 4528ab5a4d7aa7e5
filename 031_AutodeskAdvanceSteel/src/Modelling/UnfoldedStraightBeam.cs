/*
 * Managed wrapper for a native filer object tagged kUnfoldedStraightBeam, below StraightBeam and
 * Beam. It adds the eSectionType enum. Type, IsKindOf and Accept add its tag and
 * visit_UnfoldedStraightBeam. Dispose passes its flag to StraightBeam.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;            // FilerObject

namespace Autodesk.AdvanceSteel.Modelling
{
    // UnfoldedStraightBeam.
    // =============================================================================
    public partial class UnfoldedStraightBeam : StraightBeam
    // =============================================================================
    {
        /// <summary>
        /// Explicit values 0 to 2, with kUnknown as 0 and therefore the default of an uninitialized
        /// field.
        /// </summary>
        public enum                                                          eSectionType
        {
            kUnknown                = 0,
            kPolyline               = 1,
            kArc                    = 2,
        };

        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kUnfoldedStraightBeam; }
        /// <summary>
        /// Trace for kStraightBeam: there is no match here, then StraightBeam.IsKindOf matches and
        /// returns true. A tag of kBentBeam fails both checks and goes on to Beam.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kUnfoldedStraightBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      UnfoldedStraightBeam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Internal, so only this assembly can create one without a native pointer.
        /// </summary>
        internal                                                             UnfoldedStraightBeam() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Overrides the Accept of StraightBeam, so visitors get visit_UnfoldedStraightBeam instead
        /// of visit_StraightBeam.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_UnfoldedStraightBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
