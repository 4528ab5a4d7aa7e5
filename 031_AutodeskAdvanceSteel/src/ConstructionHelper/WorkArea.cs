/*
 * Wraps a native work-area object behind the managed FilerObject hierarchy. GetWorkArea asks the
 * native layer for the work area of an open database and builds a wrapper around the returned
 * pointer, or returns null if there is none. Type, IsKindOf and Accept let callers identify the
 * object and dispatch it to a visitor. Dispose holds no state of its own and hands release to the
 * base class.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.AdvanceSteel.ConstructionHelper
{
    public class WorkArea : Autodesk.AdvanceSteel.CADAccess.FilerObject
    {
        public enum eLevelOfDetail
        {
            kOff = 0,
            kLow = 100,
            kMedium = 200,
            kMediumWithPlates = 300,
            kHigh = 400
        }

        public override eObjectType Type() { return eObjectType.kWorkArea; }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType) { if (objType == eObjectType.kWorkArea) { return true; } else { return base.IsKindOf(objType); } }

        public unsafe WorkArea(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }

        private void Cleanup()
        {
        }

        /// <summary>
        /// nCreateIfNotFound is passed unchanged to the native lookup; a null native pointer yields
        /// null rather than a wrapper, so callers must check the result.
        /// </summary>
        public unsafe static WorkArea GetWorkArea(OpenDatabase database, int nCreateIfNotFound)
        {
            WorkArea workarea_0 = null;
            ASObjectsAPI.WorkArea* workarea_1 = MainClass.WorkArea_Exported_GetWorkArea(database.Native, nCreateIfNotFound);
            if (workarea_1 != (ASObjectsAPI.WorkArea*)null)
            {
                workarea_0 = new WorkArea((ASObjectsAPI.FilerObject*)workarea_1);
            }
            return workarea_0;
        }

        public override void Accept(IVisitor visitor)
        {
            visitor.visit_WorkArea(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            // On the disposing path Cleanup runs first, and the finally still calls
            // base.Dispose(true) if it throws; the finalizer path skips Cleanup.
            if (disposing)
            {
                try
                {
                    this.Cleanup();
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
