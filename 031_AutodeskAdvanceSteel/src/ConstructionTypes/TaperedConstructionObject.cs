/*
 * Managed wrapper for a native filer object tagged kTaperedConstructionObject, derived from
 * CompoundBaseConstructionObject. It has only an internal pointer constructor, so it can be
 * created only inside this assembly and only around an existing native object. Type, IsKindOf and
 * Accept add this tag and visit_TaperedConstructionObject to the base behaviour. Dispose forwards
 * its flag to the base.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;


namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    // TaperedConstructionObject.
    // =============================================================================
    public  class TaperedConstructionObject : CompoundBaseConstructionObject
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override FilerObject.eObjectType                              Type()                   { return FilerObject.eObjectType.kTaperedConstructionObject; }
        /// <summary>
        /// kTaperedConstructionObject is answered here; every other tag is decided by
        /// CompoundBaseConstructionObject.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kTaperedConstructionObject) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      TaperedConstructionObject(ASObjectsAPI.FilerObject* pTrueObject) : base(pTrueObject) { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Routes visitors to visit_TaperedConstructionObject in place of the base class's
        /// dispatch.
        /// </summary>
        public override void                                                 Accept(Modelling.IVisitor visitor)                          { visitor.visit_TaperedConstructionObject(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
