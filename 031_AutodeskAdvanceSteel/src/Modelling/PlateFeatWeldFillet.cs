/*
 * Weld-preparation subtype that reports kPlateFeatWeldFillet as its type, matches that type or its
 * base types in IsKindOf, and routes visitors to visit_PlateFeatWeldFillet. Its only constructor
 * is internal, and disposal goes straight to the base class.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
public class PlateFeatWeldFillet : PlateFeatWeldPreparation
{
 
public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
{
return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kPlateFeatWeldFillet;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
{
// An exact match returns true; other types are checked by PlateFeatWeldPreparation and the classes
// above it.
if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kPlateFeatWeldFillet)
{
return true;
}
return base.IsKindOf(objType);
}
internal unsafe PlateFeatWeldFillet(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
public override void Accept(IVisitor visitor)
{
visitor.visit_PlateFeatWeldFillet(this);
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
