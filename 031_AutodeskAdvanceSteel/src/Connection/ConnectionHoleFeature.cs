/*
 * Managed wrapper for a native filer object tagged kConnectionHoleFeature and the base of
 * ConnectionHolePlate. It follows ConnectionFeature's layering for Type, IsKindOf and Accept,
 * adding its own tag and visit method. It also offers GetPatternCenter without arguments as a
 * shortcut that passes false.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;


namespace Autodesk.AdvanceSteel.Connection
{
    // ConnectionHoleFeature.
    // =============================================================================
    public partial class ConnectionHoleFeature : ConnectionFeature
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override FilerObject.eObjectType                              Type()                   { return FilerObject.eObjectType.kConnectionHoleFeature; }
        /// <summary>
        /// Trace for kConnectionFeature: this comparison fails, the tag goes to
        /// ConnectionFeature.IsKindOf, and that returns true. A tag of kConnectionHolePlate fails
        /// here and is handed further up.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kConnectionHoleFeature) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        protected unsafe                                                     ConnectionHoleFeature(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Protected; subclasses use it when they are not built from a native pointer.
        /// </summary>
        protected                                                            ConnectionHoleFeature() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Fixes the flag of the GetPatternCenter overload to false. Callers wanting true must call
        /// that overload directly.
        /// </summary>
        public Point3d                                                       GetPatternCenter()                                          { return GetPatternCenter(false); }

        /// <summary>
        /// Visitors receive this object through visit_ConnectionHoleFeature rather than the
        /// parent's visit_ConnectionFeature.
        /// </summary>
        public override void                                                 Accept(Modelling.IVisitor visitor)                          { visitor.visit_ConnectionHoleFeature(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
