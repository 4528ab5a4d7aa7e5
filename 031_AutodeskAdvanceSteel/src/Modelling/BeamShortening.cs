/*
 * Wraps a native beam shortening as a FeatureObject subtype constructed only inside this assembly.
 * It has its own type code, a kind check deferring to the feature chain, visitor dispatch and
 * disposal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace Autodesk.AdvanceSteel.Modelling
{
public class BeamShortening : ConstructionTypes.FeatureObject {
	public override eObjectType Type() {
		return eObjectType.kBeamShortening;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	public override bool IsKindOf(eObjectType objType) {
		bool isKindOf;
		if (objType == eObjectType.kBeamShortening)
		{
			isKindOf = true;
		}
		else
		{
			isKindOf = base.IsKindOf(objType);
		}
		return isKindOf;
	}

	internal unsafe BeamShortening(ASObjectsAPI.FilerObject* pTrueObj)
		: base(pTrueObj)
	{
	}

	public override void Accept(IVisitor visitor)
	{
		// Calls the visitor's visit_BeamShortening, so visitors can tell it apart from other
		// feature objects.
		visitor.visit_BeamShortening(this);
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
