/*
 * Wraps a native filer object as a building-structure item and is the base that LevelObject,
 * ModelViewObject, ObjectsGroup, ObjectsQuery and WorkingPlane derive from. Each of those classes
 * answers a type query by checking its own tag and then deferring to this class, which in turn
 * defers to ConstructionElement.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;



namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureItem : global::Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement
    {
        /// <summary>
        /// Returns only this class's exact tag, while IsKindOf below also accepts the tags of
        /// ancestor types.
        /// </summary>
        public override global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
        {
            return global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kBuildingStructureItem;
        }

        /// <summary>
        /// Returns true on an exact kBuildingStructureItem match and otherwise asks
        /// ConstructionElement. For example, a LevelObject asked about kBuildingStructureItem fails
        /// its own check, falls through to this method and gets true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
        {
            bool result = objType == global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kBuildingStructureItem;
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
        /// Passes the native pointer straight to the ConstructionElement constructor, and this
        /// class stores no field of its own.
        /// </summary>
        internal unsafe BuildingStructureItem(global::ASObjectsAPI.FilerObject* pTrueObj)
          : base(pTrueObj)
        {
        }

        internal BuildingStructureItem()
        {
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Calls the visitor method for this exact type, so a visitor can tell an item apart from
        /// its subclasses, each of which routes to its own visit method.
        /// </summary>
        public override void Accept(global::Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
        {
            visitor.visit_BuildingStructureItem(this);
        }

        /// <summary>
        /// Forwards A_0 unchanged to ConstructionElement.Dispose on both paths. The finally block
        /// makes base.Dispose(true) run even if the try block throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            bool disposing = A_0;
            if (disposing)
            {
                try
                {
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
