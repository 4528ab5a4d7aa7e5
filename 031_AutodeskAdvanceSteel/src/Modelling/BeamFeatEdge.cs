/*
 * Wraps a native beam feature edge under FeatureObject; only code in this assembly can construct
 * it. It adds a status enum, its type code, a kind check, visitor dispatch and disposal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace Autodesk.AdvanceSteel.Modelling
{
public class BeamFeatEdge : ConstructionTypes.FeatureObject {
	/// <summary>
	/// Declaration order gives kAlongBeamSystemline 0 through kBadFeature 3.
	/// </summary>
	public enum eBeamFeatEdgeStatus
	{
		kAlongBeamSystemline,
		kBeamEndFeature,
		kOnOtherFeature,
		kBadFeature
	}

	public override eObjectType Type() {
		return eObjectType.kBeamFeatEdge;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	public override bool IsKindOf(eObjectType objType) {
		bool isKindOf;
		if (objType == eObjectType.kBeamFeatEdge)
		{
			isKindOf = true;
		}
		else
		{
			isKindOf = base.IsKindOf(objType);
		}
		return isKindOf;
	}

	internal unsafe BeamFeatEdge(ASObjectsAPI.FilerObject* pTrueObj)
		: base(pTrueObj)
	{
	}

	public override void Accept(IVisitor visitor)
	{
		visitor.visit_BeamFeatEdge(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches forward the disposing flag unchanged, and no managed release runs here.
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
