/*
 * Managed wrapper for a native filer object tagged kBoltPattern, derived from AtomicElement and
 * the base of ScrewBoltPattern. Its constructors are protected, so it exists only as a subclass.
 * Type, IsKindOf and Accept add its tag and visit_BoltPattern. Dispose(true) runs the empty
 * Cleanup and then calls the base in a finally block.
 */
using System;

using Autodesk.AdvanceSteel.Modeler;                        // Body
using Autodesk.AdvanceSteel.Geometry;                       //

using Autodesk.AdvanceSteel.CADAccess;            // FilerObject
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.Arrangement;

namespace Autodesk.AdvanceSteel.Modelling
{
    // BoltPattern.
    // =============================================================================
    public class BoltPattern : ConstructionTypes.AtomicElement
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kBoltPattern; }
        /// <summary>
        /// A ScrewBoltPattern or AnchorPattern asking for kBoltPattern reaches this check after its
        /// own comparisons fail, and gets true here.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kBoltPattern) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        protected unsafe                                                     BoltPattern(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Protected parameterless constructor for subclasses not built from a native pointer.
        /// </summary>
        protected                                                            BoltPattern() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Visitors reach objects of exactly this type through visit_BoltPattern. ScrewBoltPattern
        /// and AnchorPattern each override this with their own visit method.
        /// </summary>
        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_BoltPattern(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
