/*
 * Wraps a native filer object as a model view, a BuildingStructureItem that also implements
 * ICamera. It reports kModelViewObject, passes other tag checks up the item chain, routes visitors
 * to visit_ModelViewObject, and exposes a virtual view-type query whose value here is kModelView.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;



namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public partial class ModelViewObject : BuildingStructureItem, global::Autodesk.AdvanceSteel.ConstructionHelper.ICamera
    {
        /// <summary>
        /// Returns only the exact tag; IsKindOf walks up to BuildingStructureItem.
        /// </summary>
        public override global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
        {
            return global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kModelViewObject;
        }

        /// <summary>
        /// Returns true on kModelViewObject and otherwise defers to BuildingStructureItem.IsKindOf.
        /// For example, kBuildingStructureItem is accepted there, while kLevelObject is not matched
        /// in either class and falls through to ConstructionElement.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
        {
            bool result = objType == global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kModelViewObject;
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
        /// The native pointer goes to BuildingStructureItem unchanged.
        /// </summary>
        internal unsafe ModelViewObject(global::ASObjectsAPI.FilerObject* pTrueObj)
          : base(pTrueObj)
        {
        }

        internal ModelViewObject()
        {
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Returns kModelView here. Because the method is virtual, a subclass can report another
        /// value such as kLevel.
        /// </summary>
        public virtual global::Autodesk.AdvanceSteel.BuildingStructure.ModelViewObject.eModelViewType GetModelViewType()
        {
            return global::Autodesk.AdvanceSteel.BuildingStructure.ModelViewObject.eModelViewType.kModelView;
        }

        /// <summary>
        /// Visitors receive the model-view call, not the generic item call.
        /// </summary>
        public override void Accept(global::Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
        {
            visitor.visit_ModelViewObject(this);
        }

        /// <summary>
        /// When disposing, ReleaseManaged runs before the base, and the finally block still
        /// disposes the base on failure. The false path only calls base.Dispose(false).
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

        /// <summary>
        /// Values are numbered implicitly: kUnkType is 0, kModelView is 1, kLevel is 2 and kAll is
        /// 3. Reordering them changes those numbers.
        /// </summary>
        public enum eModelViewType
        {
            kUnkType,

            kModelView,

            kLevel,

            kAll
        }
    }
}
