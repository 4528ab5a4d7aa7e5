/*
 * Managed wrapper for a native filer object tagged kConnectionFeature, sitting between
 * FeatureObject and ConnectionHoleFeature. Type returns the exact tag. IsKindOf answers for this
 * tag and every ancestor by asking the base in turn. Accept routes visitors to
 * visit_ConnectionFeature. Dispose(true) calls the empty Cleanup and then, in a finally block, the
 * base.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Modelling;


namespace Autodesk.AdvanceSteel.Connection
{
    // ConnectionFeature.
    // =============================================================================
    public class ConnectionFeature : FeatureObject
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override FilerObject.eObjectType                              Type()                   { return FilerObject.eObjectType.kConnectionFeature; }
        /// <summary>
        /// kConnectionFeature returns true here at once. Any other tag, such as
        /// kConnectionHoleFeature, is passed unchanged to FeatureObject.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kConnectionFeature) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        protected unsafe                                                     ConnectionFeature(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Protected, so only subclasses can create one without a native pointer.
        /// </summary>
        protected                                                            ConnectionFeature() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Double dispatch: the visitor receives this object typed as ConnectionFeature. A subclass
        /// that did not override Accept would reach this same visit method.
        /// </summary>
        public override void                                                 Accept(Modelling.IVisitor visitor)                          { visitor.visit_ConnectionFeature(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
