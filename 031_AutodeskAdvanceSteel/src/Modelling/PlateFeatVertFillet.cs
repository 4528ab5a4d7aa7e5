/*
 * Plate vertex feature that reports kPlateFeatVertFillet as its type, matches that type or its
 * base types in IsKindOf, and dispatches visitors to visit_PlateFeatVertFillet. Its constructor is
 * internal, so instances are created only inside this assembly.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
public class PlateFeatVertFillet : PlateFeatVertex
{
 
public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
{
return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kPlateFeatVertFillet;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
{
// An exact type match returns true here; anything else goes to the PlateFeatVertex chain.
if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kPlateFeatVertFillet)
{
return true;
}
return base.IsKindOf(objType);
}
internal unsafe PlateFeatVertFillet(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
public override void Accept(IVisitor visitor)
{
visitor.visit_PlateFeatVertFillet(this);
}
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
{
if (A_0)
{
try
{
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
