/*
 * Wraps the native building-structure manager and offers two static entry points. One fetches the
 * manager's native object through Module1 and wraps it, and the other links a managed construction
 * element's native object into an open database. Type tagging, visitor dispatch and disposal
 * follow the same pattern as the other construction elements, checking its own tag or resources
 * first and then the ConstructionElement base.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;



namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public class BuildingStructureManager : global::Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement
    {
        /// <summary>
        /// Gives the exact tag only; ancestor tags are answered by IsKindOf.
        /// </summary>
        public override global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
        {
            return global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kBuildingStructureManager;
        }

        /// <summary>
        /// Returns true for kBuildingStructureManager and otherwise hands the tag to
        /// ConstructionElement.IsKindOf. This class derives directly from ConstructionElement
        /// rather than BuildingStructureItem, so a query for kBuildingStructureItem is decided by
        /// the base alone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
        {
            bool result = objType == global::Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kBuildingStructureManager;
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
        /// Accepts a FilerObject pointer, which is why getBuildingStructureManager casts its native
        /// manager pointer before calling this constructor.
        /// </summary>
        internal unsafe BuildingStructureManager(global::ASObjectsAPI.FilerObject* pTrueObj)
          : base(pTrueObj)
        {
        }

        internal BuildingStructureManager()
        {
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Returns null when Module1 gives back a null native manager. Otherwise it builds a new
        /// wrapper on every call, so two calls return distinct managed objects, and comparing them
        /// by reference gives false.
        /// </summary>
        public static unsafe global::Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureManager getBuildingStructureManager()
        {
            global::ASObjectsAPI.BuildingStructureManager* native = Module1.GetNativeBuildingStructureManager();
            global::Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureManager result;
            if (native != null)
            {
                result = new global::Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureManager((global::ASObjectsAPI.FilerObject*)native);
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Sends the element's filer object, cast to the native ConstructionElement pointer,
        /// together with the database's Native handle to Module1. If newObject or database is null,
        /// a NullReferenceException is thrown before the native call is made.
        /// </summary>
        public static unsafe void LinkObject(global::Autodesk.AdvanceSteel.ConstructionTypes.ConstructionElement newObject, global::Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase database)
        {
            Module1.LinkNativeObject((global::ASObjectsAPI.ConstructionElement*)newObject.GetFilerObject(), database.Native);
        }

        /// <summary>
        /// Double dispatch: the visitor receives the manager-specific call.
        /// </summary>
        public override void Accept(global::Autodesk.AdvanceSteel.Modelling.IVisitor visitor)
        {
            visitor.visit_BuildingStructureManager(this);
        }

        /// <summary>
        /// Forwards A_0 unchanged to the base Dispose. The finally block still reaches
        /// base.Dispose(true) on the disposing path.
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
