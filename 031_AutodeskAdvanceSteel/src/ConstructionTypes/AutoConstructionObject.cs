/*
 * Represents an automatic construction object as a subtype of PassiveConstructionObject, so it
 * inherits the driving-object lookup defined there. It adds only its own type code, a kind check
 * that falls back to the passive chain, visitor dispatch and disposal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes {
public class AutoConstructionObject : PassiveConstructionObject {
    public override eObjectType Type() {
        return eObjectType.kAutoConstructionObject;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        // Any code other than kAutoConstructionObject is passed on, so
        // IsKindOf(kPassiveConstructionObject) also returns true.
        if (objType == eObjectType.kAutoConstructionObject)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    protected unsafe AutoConstructionObject(ASObjectsAPI.FilerObject* pTrueObject) : base(pTrueObject) {
    }
    protected AutoConstructionObject() : base() {
    }
    private void ReleaseManaged() {
    }
    public override void Accept(IVisitor visitor) {
        visitor.visit_AutoConstructionObject(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing)
        {
            // Base disposal sits in finally so it still runs if the managed release throws.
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
