/*
 * Managed wrapper for a native filer object tagged kScrewBoltPattern, between BoltPattern and
 * AnchorPattern. It adds a write-only HoleTolerance and the eScrewBoltType enum. Its constructors
 * are protected, so it exists only as a subclass. Type, IsKindOf and Accept add its tag and
 * visit_ScrewBoltPattern. Dispose(true) runs the empty Cleanup before the base call.
 */
using System;

using Autodesk.AdvanceSteel.Modeler;                        // Body
using Autodesk.AdvanceSteel.Geometry;                       //

using Autodesk.AdvanceSteel.CADAccess;            // FilerObject
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.ConstructionTypes;


namespace Autodesk.AdvanceSteel.Modelling
{
    // ScrewBoltPattern.
    // =============================================================================
    public partial class ScrewBoltPattern : BoltPattern
    // =============================================================================
    {
        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kScrewBoltPattern; }
        /// <summary>
        /// AnchorPattern passes the tags it does not match to here. kScrewBoltPattern returns true,
        /// and every other tag goes to BoltPattern.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kScrewBoltPattern) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        protected unsafe                                                     ScrewBoltPattern(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        protected                                                            ScrewBoltPattern() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Write-only: assignment calls setHoleTolerance with the value and false as its second
        /// argument, and no getter reads it back.
        /// </summary>
        public double                                                        HoleTolerance { set { setHoleTolerance(value, false); } }

        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_ScrewBoltPattern(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }

        /// <summary>
        /// The values are implicit, running from 0 for tFinitRect to 4 for tAnchor, so inserting a
        /// member shifts the integers of every member after it.
        /// </summary>
        public enum eScrewBoltType { tFinitRect, tInfinitRect, tInfinitMid, tCircle, tAnchor };
    };
};
