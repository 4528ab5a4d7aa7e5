/*
 * Wraps a native filer object as a working plane, a BuildingStructureItem subtype. It reports
 * kWorkingPlane, falls back through BuildingStructureItem for other tags, routes visitors to
 * visit_WorkingPlane, and releases its own managed step before the base class on disposal.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;



namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class WorkingPlane : BuildingStructureItem
    {
        /// <summary>
        /// Exact tag only; IsKindOf also accepts ancestors.
        /// </summary>
        public override global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
        {
            return global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kWorkingPlane;
        }

        /// <summary>
        /// Returns true for kWorkingPlane and otherwise defers to BuildingStructureItem. For
        /// example, kBuildingStructureItem returns true, while kLevelObject matches neither class
        /// and is left to ConstructionElement.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
        {
            bool result = objType == global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kWorkingPlane;
            bool result2;
            if (result)
            {
                result2 = true;
            }
            else
            {
                result2 = base.IsKindOf(objType);
            }

            return result2;
        }

        /// <summary>
        /// Hands the native pointer to BuildingStructureItem.
        /// </summary>
        internal unsafe WorkingPlane(global::ASObjectsAPI.FilerObject* pTrueObj)
          : base(pTrueObj)
        {
        }

        internal WorkingPlane()
        {
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Routes to visit_WorkingPlane so visitors get the concrete type.
        /// </summary>
        public override void Accept(global::Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
        {
            visitor.visit_WorkingPlane(this);
        }

        /// <summary>
        /// When disposing, ReleaseManaged runs and the finally block secures base.Dispose(true).
        /// Otherwise base.Dispose(false) is the only call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            bool disposing = A_0;
            if (disposing)
            {
                try
                {
                    this.ReleaseManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
