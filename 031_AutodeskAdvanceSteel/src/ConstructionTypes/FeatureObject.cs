/*
 * Forms the feature level under ActiveConstructionElement, from which the beam shortening, notch
 * and contour classes derive. It supplies its type code, a kind check that defers to the
 * active-element chain, visitor dispatch and disposal.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public partial class FeatureObject : ActiveConstructionElement {
	/// <summary>
	/// Values follow declaration order: kShortening 0, kNotch 1, kContourProcessing 2.
	/// </summary>
	public enum eFeatureType
	{
		kShortening,
		kNotch,
		kContourProcessing
	}

    public override eObjectType Type() {
        return eObjectType.kFeatureObject;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool IsKindOf(eObjectType objType) {
        bool isKindOf;
        if (objType == eObjectType.kFeatureObject)
        {
            isKindOf = true;
        }
        else
        {
            isKindOf = base.IsKindOf(objType);
        }
        return isKindOf;
    }

    protected unsafe FeatureObject(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) {
    }
    protected FeatureObject() : base() {
    }
    private void ReleaseManaged() {
    }
    public override void Accept(IVisitor visitor) {
        visitor.visit_FeatureObject(this);
    }
    /// <summary>
    /// Disposal with false skips the managed release and only forwards to the base; with true the
    /// base call sits in finally.
    /// </summary>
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
