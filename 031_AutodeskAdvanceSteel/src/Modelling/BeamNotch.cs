/*
 * Defines a beam notch type and two specialisations, BeamNotch2Ortho and BeamNotchEx, all created
 * only from inside this assembly. Each reports its own type code and answers kind queries by
 * matching that code before deferring upward. So a specialisation also counts as a BeamNotch, a
 * FeatureObject and every level above. Disposal just forwards the flag to the base.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace Autodesk.AdvanceSteel.Modelling
{
public class BeamNotch : ConstructionTypes.FeatureObject {
	/// <summary>
	/// kStraight is 0, kRound 1 and kBoringOut 2, in declaration order.
	/// </summary>
	public enum eBeamNotchCornerType
	{
		kStraight,
		kRound,
		kBoringOut
	}

    public override eObjectType Type() {
        return eObjectType.kBeamNotch;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        if (objType == eObjectType.kBeamNotch)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    internal unsafe BeamNotch(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) {
    }
    /// <summary>
    /// Only BeamNotch has a parameterless constructor; its subclasses here take only a filer
    /// pointer.
    /// </summary>
    internal BeamNotch() : base() {
    }
    public override void Accept(IVisitor visitor) {
        visitor.visit_BeamNotch(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing)
        {
            base.Dispose(true);
        }
        else
        {
            base.Dispose(false);
        }
    }
}
public class BeamNotch2Ortho : BeamNotch {
    public override eObjectType Type() {
        return eObjectType.kBeamNotch2Ortho;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        // For example, IsKindOf(kBeamNotch) does not match kBeamNotch2Ortho, and BeamNotch then
        // returns true. The sibling code kBeamNotchEx is not matched at this level or by
        // BeamNotch.
        if (objType == eObjectType.kBeamNotch2Ortho)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    internal unsafe BeamNotch2Ortho(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) {
    }
    public override void Accept(IVisitor visitor) {
        visitor.visit_BeamNotch2Ortho(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing)
        {
            base.Dispose(true);
        }
        else
        {
            base.Dispose(false);
        }
    }
}
public class BeamNotchEx : BeamNotch {
	/// <summary>
	/// kAroundNotch is 0 and kAroundBeam is 1.
	/// </summary>
	public enum eXRotation
	{
		kAroundNotch,
		kAroundBeam
	}

	public override eObjectType Type() {
		return eObjectType.kBeamNotchEx;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	public override bool IsKindOf(eObjectType objType) {
		bool isKindOf;
		if (objType == eObjectType.kBeamNotchEx)
		{
			isKindOf = true;
		}
		else
		{
			// Codes that do not match go to BeamNotch first, so kBeamNotch and kFeatureObject both
			// return true here.
			isKindOf = base.IsKindOf(objType);
		}
		return isKindOf;
	}

	internal unsafe BeamNotchEx(ASObjectsAPI.FilerObject* pTrueObj)
		: base(pTrueObj)
	{
	}

	public override void Accept(IVisitor visitor)
	{
		visitor.visit_BeamNotchEx(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// The flag is forwarded unchanged in both branches.
		if (disposing)
		{
			base.Dispose(true);
		}
		else
		{
			base.Dispose(false);
		}
	}
}
}
