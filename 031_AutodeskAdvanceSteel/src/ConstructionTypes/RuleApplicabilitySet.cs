/*
 * Filer-object subtype that reports kRuleApplicabilitySet as its type. IsKindOf accepts that type
 * and passes any other type up the base chain. Accept ignores the visitor, and disposal runs an
 * empty hook before the base Dispose.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public class RuleApplicabilitySet : Autodesk.AdvanceSteel.CADAccess.FilerObject
{
 
public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
{
return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kRuleApplicabilitySet;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
{
// A match on this class's own type returns true; any other type is left to the base class, so
// ancestor types also match.
if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kRuleApplicabilitySet)
{
return true;
}
return base.IsKindOf(objType);
}
unsafe public RuleApplicabilitySet(ASObjectsAPI.FilerObject* pFilerObj) : base(pFilerObj) { }
private void OnDispose()
{ }
/// <summary>
/// The body is empty, so a visitor walking the model makes no call for this object.
/// </summary>
public override void Accept(Modelling.IVisitor visitor)
{ }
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
