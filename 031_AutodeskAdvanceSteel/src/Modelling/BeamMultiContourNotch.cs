/*
 * Wraps a native multi-contour beam notch as a FeatureObject subtype, built only inside this
 * assembly from a filer pointer. It supplies a type code, kind check, visitor dispatch and
 * disposal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace Autodesk.AdvanceSteel.Modelling
{
public class BeamMultiContourNotch : ConstructionTypes.FeatureObject {
	public override eObjectType Type() {
		return eObjectType.kBeamMultiContourNotch;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	public override bool IsKindOf(eObjectType objType) {
		bool isKindOf;
		// Any other code is resolved by FeatureObject and the levels above it, so kFeatureObject
		// also matches.
		if (objType == eObjectType.kBeamMultiContourNotch)
		{
			isKindOf = true;
		}
		else
		{
			isKindOf = base.IsKindOf(objType);
		}
		return isKindOf;
	}

	internal unsafe BeamMultiContourNotch(ASObjectsAPI.FilerObject* pTrueObj)
		: base(pTrueObj)
	{
	}

	public override void Accept(IVisitor visitor)
	{
		visitor.visit_BeamMultiContourNotch(this);
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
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
