/*
 * Sits between AtomicElement and concrete modelling types such as Beam. It adds galvanizing
 * classification enums, a weight shortcut, and the usual type code, kind check, visitor dispatch
 * and disposal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public partial class MainAlias : AtomicElement {
	/// <summary>
	/// Values run from 0 for kNoConstructionClass to 5 for kClassLLLL in declaration order.
	/// </summary>
	public enum eGalvanizingConstructionClass
	{
		kNoConstructionClass,
		kClassLA,
		kClassLB,
		kClassLC,
		kClassLL,
		kClassLLLL
	}

	/// <summary>
	/// kNoConfidence is 0, so kLevel1 to kLevel3 map to 1 to 3.
	/// </summary>
	public enum eGalvanizingConfidence
	{
		kNoConfidence,
		kLevel1,
		kLevel2,
		kLevel3
	}

	/// <summary>
	/// kNoDetailClass is 0, and kA, kB and kC are 1, 2 and 3.
	/// </summary>
	public enum eGalvanizingDetailClass
	{
		kNoDetailClass,
		kA,
		kB,
		kC
	}

    public override eObjectType Type() {
        return eObjectType.kMainAlias;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        // A query for kAtomicElem or kActConstructionElem does not match here and resolves through
        // the base chain.
        if (objType == eObjectType.kMainAlias)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    protected unsafe MainAlias(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) {
    }
    protected MainAlias() : base() {
    }
    private void ReleaseManaged() {
    }
    public double GetStandardWeight() {
        // Forwards the argument 1 to the one-parameter overload.
        return GetStandardWeight(1);
    }

    public override void Accept(IVisitor visitor) {
        visitor.visit_MainAlias(this);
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
