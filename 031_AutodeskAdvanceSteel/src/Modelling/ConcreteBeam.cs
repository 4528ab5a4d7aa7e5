/*
 * Managed wrapper for a native filer object tagged kConcreteBeam, deriving directly from Beam and
 * adding no members. Type reports this exact tag even though the object is also a Beam. IsKindOf
 * accepts this tag and then defers to Beam, and Accept calls visit_ConcreteBeam.
 */
using System;

using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.CADAccess;            // FilerObject


namespace Autodesk.AdvanceSteel.Modelling
{
    // ConcreteBeam.
    // =============================================================================
    public class ConcreteBeam : Beam
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kConcreteBeam; }
        /// <summary>
        /// kConcreteBeam is decided here, and any other tag is passed to Beam.IsKindOf.
        /// ConcreteBentBeam does not derive from this class, so its IsKindOf never reaches this
        /// comparison.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kConcreteBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      ConcreteBeam(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Internal, so outside code cannot create one without a native pointer.
        /// </summary>
        internal                                                             ConcreteBeam() { }
        private void                                                         Cleanup() { }

        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_ConcreteBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
