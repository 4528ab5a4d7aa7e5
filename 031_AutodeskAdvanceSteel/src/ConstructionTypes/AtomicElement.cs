/*
 * Adds the atomic level to the element hierarchy, plus shortcuts for position-number and
 * model-quantity queries. Each shortcut fills in defaults and forwards to the full overload:
 * kInShop as the location, kDependOnPhilosophy as the single-part state, and an empty string.
 * Type, IsKindOf, Accept and Dispose follow the same chain-to-base pattern as the other
 * construction types.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public partial class AtomicElement : ActiveConstructionElement {
#region Nested classes
	/// <summary>
	/// kWrong is set to -2 and kUnknown to -1, so the remaining names count up from zero: kOnSite
	/// 0, kSiteDrill 1, kInShop 2.
	/// </summary>
	public enum eAssemblyLocation
	{
		kWrong = -2,
		kUnknown = -1,
		kOnSite,
		kSiteDrill,
		kInShop
	}

	public enum eSingpartState
	{
		kOnlySingleParts,
		kDependOnPhilosophy,
		kMainPartAsSinglePartsToo
	}
#endregion

    public override eObjectType Type() {
        return eObjectType.kAtomicElem;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        // For example, IsKindOf(kActConstructionElem) does not match here, goes to
        // ActiveConstructionElement, and returns true there.
        if (objType == eObjectType.kAtomicElem)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    protected unsafe AtomicElement(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) {
    }
    protected AtomicElement() : base() {
    }
    private void ReleaseManaged() {
    }
    public string GetMainPartPositionNumber() {
        return GetMainPartPositionNumber(eAssemblyLocation.kInShop, "");
    }

    public string GetMainPartPositionNumber(eAssemblyLocation level) {
        return GetMainPartPositionNumber(level, "");
    }

    public int GetQuantityInModel() {
        // With no arguments both defaults apply at once, giving the same call as
        // GetQuantityInModel(kDependOnPhilosophy, kInShop, "").
        return GetQuantityInModel(eSingpartState.kDependOnPhilosophy, eAssemblyLocation.kInShop, "");
    }

    public int GetQuantityInModel(eSingpartState singlePartState) {
        return GetQuantityInModel(singlePartState, eAssemblyLocation.kInShop, "");
    }

    public int GetQuantityInModel(eSingpartState singlePartState, eAssemblyLocation level) {
        return GetQuantityInModel(singlePartState, level, "");
    }

    public override void Accept(IVisitor visitor) {
        visitor.visit_AtomicElement(this);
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
                // Runs whether or not ReleaseManaged throws.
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
