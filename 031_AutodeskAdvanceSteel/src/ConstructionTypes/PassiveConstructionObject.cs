/*
 * Wraps a native passive construction object and finds the object that drives it. The base answer
 * is tried first; only when it is null does the code query the native object through its filer
 * pointer and wrap the result. HasDrivingPassiveConstructionObject reuses that lookup, so checking
 * it can cost the same native call as fetching the object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public partial class PassiveConstructionObject : ConstructionElement {
    public override eObjectType Type() {
        return eObjectType.kPassiveConstructionObject;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        if (objType == eObjectType.kPassiveConstructionObject)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    protected unsafe PassiveConstructionObject(ASObjectsAPI.FilerObject* pFilerObj) : base(pFilerObj) {
    }
    protected PassiveConstructionObject() : base() {
    }
    private void ReleaseManaged() {
    }
    public override bool HasDrivingPassiveConstructionObject {
        [return: MarshalAs(UnmanagedType.U1)]
        get {
            bool hasDrivingPassiveConstructionObject = base.HasDrivingPassiveConstructionObject;
            // When the base reports no driver, the answer comes from the full lookup below rather
            // than simply false.
            if (!hasDrivingPassiveConstructionObject)
            {
                hasDrivingPassiveConstructionObject = DrivingPassiveConstructionObject != null;
            }
            return hasDrivingPassiveConstructionObject;
        }
    }

    public override unsafe PassiveConstructionObject DrivingPassiveConstructionObject {
        get {
            PassiveConstructionObject drivingPassiveConstructionObject = base.DrivingPassiveConstructionObject;
            // Only a null base result triggers the native path; a non-null one is returned
            // unchanged.
            if (object.ReferenceEquals(drivingPassiveConstructionObject, null))
            {
                ASObjectsAPI.PassiveConstructionObject* ptr = null;
                ASObjectsAPI.FilerObject* ptr2 = m_pFilerObject;
                // With no native object there is nothing to ask, so null is returned.
                if (ptr2 != null)
                {
                    ptr = Module1.fcc((ASObjectsAPI.PassiveConstructionObject*)ptr2);
                    if (ptr != null)
                    {
                        // The pointer from Module1.fcc is wrapped through
                        // FilerObject.GetFilerObject and cast to this type.
                        drivingPassiveConstructionObject = (PassiveConstructionObject)FilerObject.GetFilerObject((ASObjectsAPI.FilerObject*)ptr);
                    }
                }
            }
            // Keeps this wrapper reachable until the native calls finish, so it cannot be
            // finalized, and its native object released, while m_pFilerObject is still in use.
            GC.KeepAlive(this);
            return drivingPassiveConstructionObject;
        }
    }

    public override void Accept(IVisitor visitor) {
        visitor.visit_PassiveConstructionObject(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing)
        {
            try
            {
                ReleaseManaged();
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
