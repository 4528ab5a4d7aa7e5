/*
 * Managed wrapper for a native filer object tagged kConcreteBentBeam. It derives from BentBeamBase
 * rather than ConcreteBeam, so it inherits the arc and length shortcuts of BentBeamBase. Type,
 * IsKindOf and Accept add its tag and visit_ConcreteBentBeam. Dispose forwards its flag to
 * BentBeamBase.
 */
using System;

using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.CADAccess;            // FilerObject


namespace Autodesk.AdvanceSteel.Modelling
{
    // ConcreteBentBeam.
    // =============================================================================
    public class ConcreteBentBeam : BentBeamBase
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kConcreteBentBeam; }
        /// <summary>
        /// Trace for kConcreteBeam: there is no match here or in BentBeamBase, so the answer comes
        /// from Beam.IsKindOf and above, never from ConcreteBeam.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kConcreteBentBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      ConcreteBentBeam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Internal parameterless constructor, usable only within this assembly.
        /// </summary>
        internal                                                             ConcreteBentBeam() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Visitors get visit_ConcreteBentBeam, not visit_BentBeamBase.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_ConcreteBentBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
