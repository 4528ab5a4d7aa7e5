/*
 * Managed wrapper for a native filer object tagged kCompoundStraightBeam, a CompoundBeam with no
 * members of its own. Only this assembly can create it, with or without a native pointer. Type,
 * IsKindOf and Accept add its tag and visit_CompoundStraightBeam. Dispose passes its flag to
 * CompoundBeam.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;            // FilerObject

namespace Autodesk.AdvanceSteel.Modelling
{
    // CompoundStraightBeam.
    // =============================================================================
    public class CompoundStraightBeam : CompoundBeam
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kCompoundStraightBeam; }
        /// <summary>
        /// Returns true for kCompoundStraightBeam and leaves every other tag to
        /// CompoundBeam.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kCompoundStraightBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      CompoundStraightBeam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Internal, like the pointer constructor, so outside code gets instances from this
        /// assembly rather than creating them.
        /// </summary>
        internal                                                             CompoundStraightBeam() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Double dispatch to visit_CompoundStraightBeam, so visitors can treat it apart from other
        /// CompoundBeam types.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_CompoundStraightBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
