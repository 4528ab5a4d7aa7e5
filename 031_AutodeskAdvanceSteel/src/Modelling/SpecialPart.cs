/*
 * Atomic element that reports kSpecialPart as its type, matches that type or its base types in
 * IsKindOf, and routes visitors to visit_SpecialPart. Both constructors are internal, and disposal
 * goes straight to AtomicElement.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
public class SpecialPart : Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement
{
 
public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
{
return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kSpecialPart;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
{
// An exact match on kSpecialPart returns true; other types are checked by AtomicElement.
if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kSpecialPart)
{
return true;
}
return base.IsKindOf(objType);
}
/// <summary>
/// Wraps an existing native filer object; the parameterless constructor below leaves setup to the
/// base default constructor.
/// </summary>
internal unsafe SpecialPart(ASObjectsAPI.FilerObject* pTrueObj) : base(pTrueObj) { }
internal SpecialPart() : base() { }
public override void Accept(IVisitor visitor)
{
visitor.visit_SpecialPart(this);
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
