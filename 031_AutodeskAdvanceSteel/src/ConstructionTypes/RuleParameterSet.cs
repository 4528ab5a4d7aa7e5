/*
 * Filer-object subtype that reports kRuleParameterSet as its type. It can be built from a native
 * filer object or with the base default constructor. Accept dispatches to visit_RuleParameterSet,
 * and Dispose forwards both paths to the base class.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public class RuleParameterSet : Autodesk.AdvanceSteel.CADAccess.FilerObject
{
 
public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type()
{
return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kRuleParameterSet;
}
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType)
{
// Returns true for its own type and asks the base class about any other type, so ancestor types
// also match.
if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kRuleParameterSet)
{
return true;
}
return base.IsKindOf(objType);
}
/// <summary>
/// Wraps an existing native filer object; the parameterless constructor on the next line leaves
/// setup to the base default constructor.
/// </summary>
unsafe public RuleParameterSet(ASObjectsAPI.FilerObject* pFilerObj) : base(pFilerObj) { }
public RuleParameterSet() : base() { }
public override void Accept(Modelling.IVisitor visitor)
{
visitor.visit_RuleParameterSet(this);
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
