/*
 * Managed wrapper for a native filer object tagged kTimberBeam, deriving directly from Beam with
 * no members of its own. Both constructors are internal, so only this assembly creates instances.
 * Type, IsKindOf and Accept add its tag and visit_TimberBeam. Dispose forwards its flag to Beam.
 */
using System;

using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.CADAccess;

using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.Geometry;

using profilUXCpp = ASObjectsAPI.ProfileXUC;

namespace Autodesk.AdvanceSteel.Modelling
{
    // TimberBeam.
    // =============================================================================
    public  class TimberBeam : Beam
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kTimberBeam; }
        /// <summary>
        /// kTimberBeam returns true here, and any other tag is answered by Beam.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kTimberBeam) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      TimberBeam(ASObjectsAPI.FilerObject* pTrueObj) : base (pTrueObj) { }
        /// <summary>
        /// Takes no native pointer and implicitly calls Beam's parameterless constructor.
        /// </summary>
        internal                                                             TimberBeam() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Double dispatch gives visitors a TimberBeam through visit_TimberBeam.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_TimberBeam(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }

    };
};
