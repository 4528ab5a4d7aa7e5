/*
 * Managed wrapper for a native filer object tagged kConnectionHolePlate, below
 * ConnectionHoleFeature and ConnectionFeature. Only a native pointer can create one, through the
 * internal constructor. Type, IsKindOf and Accept add its tag and visit_ConnectionHolePlate.
 * Dispose passes its flag to the base.
 */
using System;

using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.CADAccess;            // FilerObject
using Autodesk.AdvanceSteel.Connection;

namespace Autodesk.AdvanceSteel.Modelling
{
    // ConnectionHolePlate.
    // =============================================================================
    public class ConnectionHolePlate : ConnectionHoleFeature
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override FilerObject.eObjectType                              Type()                   { return FilerObject.eObjectType.kConnectionHolePlate; }
        /// <summary>
        /// kConnectionHoleFeature fails here and matches in ConnectionHoleFeature.IsKindOf.
        /// kConnectionFeature matches one level further up.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kConnectionHolePlate) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      ConnectionHolePlate(ASObjectsAPI.FilerObject *pNative) : base(pNative) { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Overrides the parent's dispatch so visitors can handle plates separately from other
        /// connection hole features.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_ConnectionHolePlate(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
