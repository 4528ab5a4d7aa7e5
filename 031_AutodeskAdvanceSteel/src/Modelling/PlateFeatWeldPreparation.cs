/*
 * Edge feature for weld preparation that reports kPlateFeatWeldPreparation as its type and
 * dispatches visitors to visit_PlateFeatWeldPreparation. Both constructors are protected, so it is
 * instantiated through subclasses such as PlateFeatWeldFillet. Its one-argument methods forward to
 * longer overloads with fixed extra arguments, and disposal runs an empty hook before the base
 * Dispose.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
public partial class PlateFeatWeldPreparation : PlateFeatEdge
{
 
public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
{
return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kPlateFeatWeldPreparation;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
{
// Returns true for its own type and defers to PlateFeatEdge otherwise, so a subclass that calls
// base.IsKindOf also matches this type.
if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kPlateFeatWeldPreparation)
{
return true;
}
return base.IsKindOf(objType);
}
protected unsafe PlateFeatWeldPreparation(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
protected PlateFeatWeldPreparation() : base() { }
private void OnDispose()
{ }
/// <summary>
/// Shorthand for the two-argument GetPolygon with 1 as the second argument; the returned bool and
/// the out polygon come straight from that call.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public bool GetPolygon(out Autodesk.AdvanceSteel.Geometry.Polyline3d polygon)
{
return GetPolygon(out polygon, 1 );
}
/// <summary>
/// Forwards to the two-argument overload with true as the second argument.
/// </summary>
public void SetUseEqualisationOnLeft([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bVal)
{
SetUseEqualisationOnLeft(bVal, true );
}
/// <summary>
/// Forwards to the two-argument overload with true as the second argument, matching the left-side
/// method.
/// </summary>
public void SetUseEqualisationOnRight([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bVal)
{
SetUseEqualisationOnRight(bVal, true );
}
public override void Accept(IVisitor visitor)
{
visitor.visit_PlateFeatWeldPreparation(this);
}
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
OnDispose();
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
