/*
 * Managed wrapper for a native filer object tagged kAnchorPattern, extending ScrewBoltPattern with
 * anchor enums and a write-only screw count. Type and IsKindOf put this tag at the top of the
 * chain AnchorPattern, ScrewBoltPattern, BoltPattern, AtomicElement. Accept sends visitors to
 * visit_AnchorPattern.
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
    // AnchorPattern.
    // =============================================================================
    public partial class AnchorPattern : ScrewBoltPattern
    // =============================================================================
    {
        /// <summary>
        /// The explicit values 0 to 4 keep each member's integer fixed if members are added or
        /// reordered.
        /// </summary>
        public enum                                                          eAnchorType
        {
            kNormal             = 0,
            kHeaded             = 1,
            kThreaded           = 2,
            kHooked             = 3,
            kJ                  = 4
        };

        /// <summary>
        /// kUndefinedBounding is 0, which is the default value of an uninitialized eBoundedSide
        /// field.
        /// </summary>
        public enum                                                          eBoundedSide
        {
            kUndefinedBounding  = 0,
            kAll                = 1,
            kLowerLeft          = 2
        };

        /// <summary>
        /// Seven orientations numbered 0 to 6. kNormalOrientation is 0, so it is what
        /// default(eOrientationType) gives.
        /// </summary>
        public enum                                                          eOrientationType
        {
            kNormalOrientation  = 0,
            kDiagonalInside     = 1,
            kDiagonalOutside    = 2,
            kAllOutside         = 3,
            kAllInside          = 4,
            kInsideRotated      = 5,
            kOutsideRotated     = 6
        };

        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type()                   { return FilerObject.eObjectType.kAnchorPattern; }
        /// <summary>
        /// Trace for kBoltPattern: there is no match here or in ScrewBoltPattern.IsKindOf, then
        /// BoltPattern.IsKindOf matches and returns true.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kAnchorPattern) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        internal unsafe                                                      AnchorPattern(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        /// <summary>
        /// Only this assembly can create an anchor pattern without a native pointer.
        /// </summary>
        internal                                                             AnchorPattern() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Write-only: assignment passes the value unchanged to SetNumberOfScrews, and there is no
        /// getter to read the count back through this property.
        /// </summary>
        public int                                                           NumberOfScrews { set { SetNumberOfScrews(value); } }

        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_AnchorPattern(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
