/*
 * Wraps a native filer object as the active-construction level of the element hierarchy. It
 * reports its own type code, answers kind queries by matching that code and otherwise asking the
 * base, and sends visitors to their ActiveConstructionElement handler. On disposal it runs its
 * managed release before base disposal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public partial class ActiveConstructionElement : ConstructionElement {
	/// <summary>This is to be used by constructions that are able to update their profile on construction update. Construction implementation must implement this interface.</summary>
	public interface IConstructionUpdateValidator
	{
		/// <summary>
		/// The result crosses to native code as a one-byte boolean.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool isConstructionUpdateAllowed(DocumentManagement.OpenDatabase db, PassiveConstructionObject passConObj);
	}

    public override eObjectType Type() {
        return eObjectType.kActConstructionElem;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        // Only this level's code is matched here, so a query for any base type's code falls
        // through to base.IsKindOf and walks up the chain.
        if (objType == eObjectType.kActConstructionElem)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    protected unsafe ActiveConstructionElement(ASObjectsAPI.FilerObject* pFilerObj) : base(pFilerObj) {
    }
    protected ActiveConstructionElement() : base() {
    }
    private void ReleaseManaged() {
    }
    public override void Accept(IVisitor visitor) {
        visitor.visit_ActiveConstructionElement(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing)
        {
            // The finally makes base disposal with true run even when ReleaseManaged throws.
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
