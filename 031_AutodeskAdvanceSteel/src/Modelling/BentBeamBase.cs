/*
 * Managed wrapper for a native filer object tagged kBentBeamBase, shared by BentBeam and
 * ConcreteBentBeam. It adds shortcuts that fix the last argument of its arc and length queries.
 * The three flag shortcuts pass true; the physical arc uses kExactDetailing while the physical
 * length uses kNormal, so those two are computed in different body contexts. The constructors are
 * protected, so only subclasses create instances.
 */
using System;

using Autodesk.AdvanceSteel.CADAccess;                      // FilerObject
using Autodesk.AdvanceSteel.Modeler;                        // prismBulge
using Autodesk.AdvanceSteel.Geometry;                       // Point3x

namespace Autodesk.AdvanceSteel.Modelling
{
    // BentBeamBase.
    // =============================================================================
    public partial class BentBeamBase : Beam
    // =============================================================================
    {
        /// <summary>
        /// Ids 0 to 2 are the start, end and bulge. kCountGId equals 3, the number of ids before
        /// it, so it can serve as a loop bound or array size.
        /// </summary>
        public enum                                                          eGeomId
        {
            kStartGId       = 0,
            kEndGId         = 1,
            kBulgeGId       = 2,
            kCountGId       = 3,
        };

        // Overrides.
        // ------------------------------------------------------------------
        public override CADAccess.FilerObject.eObjectType                    Type() { return FilerObject.eObjectType.kBentBeamBase; }
        /// <summary>
        /// Decides kBentBeamBase itself and passes every other tag to Beam.IsKindOf.
        /// </summary>
        public override bool                                                 IsKindOf(FilerObject.eObjectType objType) { if (objType == FilerObject.eObjectType.kBentBeamBase) return true; return base.IsKindOf(objType); }

        // Construction
        //-------------------------------------------------------------------
        protected unsafe                                                     BentBeamBase(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
        protected                                                            BentBeamBase() { }
        private void                                                         Cleanup() { }

        /// <summary>
        /// Each of these three shortcuts calls its overload with true as the flag.
        /// </summary>
        public void                                                          GetArcNormal(out Vector3d vNormal) { GetArcNormal(out vNormal, true); }
        public void                                                          GetArcCenter(out Point3d ptCenter) { GetArcCenter(out ptCenter, true); }
        public void                                                          Get3dSystemlineArc(out CircArc3d arcSys) { Get3dSystemlineArc(out arcSys, true); }
        /// <summary>
        /// Uses BodyContext kExactDetailing, not the kNormal context that GetPhysLength uses.
        /// </summary>
        public void                                                          Get3dPhysicalArc(out CircArc3d arcPhys) { Get3dPhysicalArc(out arcPhys, Modeler.BodyContext.eBodyContext.kExactDetailing); }

        /// <summary>
        /// Shortcut for the kNormal body context. Pass another context to the overload when the
        /// length must match the context of Get3dPhysicalArc.
        /// </summary>
        public double                                                        GetPhysLength() { return GetPhysLength(Modeler.BodyContext.eBodyContext.kNormal); }

        public override void                                                 Accept(IVisitor visitor)                          { visitor.visit_BentBeamBase(this); }

        // Destructor.
        //-------------------------------------------------------------------
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void                                              Dispose(bool A_0) { if (A_0) { try { Cleanup(); } finally { base.Dispose(true); } } else base.Dispose(false); }
    };
};
