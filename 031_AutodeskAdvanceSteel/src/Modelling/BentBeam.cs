/*
 * Managed wrapper for a native filer object tagged kBentBeam, a BentBeamBase that adds no members
 * of its own. Type, IsKindOf and Accept plug this tag and visit_BentBeam into the hierarchy.
 * Dispose passes its flag straight to BentBeamBase.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;            // FilerObject

namespace Autodesk.AdvanceSteel.Modelling
{
    // BentBeam.
    // =============================================================================
    public class BentBeam : BentBeamBase
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kBentBeam; }
        /// <summary>
        /// kBentBeam is matched here. kBentBeamBase falls through to BentBeamBase.IsKindOf, which
        /// matches it.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kBentBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      BentBeam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Only this assembly can create a BentBeam without a native pointer.
        /// </summary>
        internal                                                             BentBeam() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Visitors see a BentBeam through visit_BentBeam, not through its parent's
        /// visit_BentBeamBase.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_BentBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
