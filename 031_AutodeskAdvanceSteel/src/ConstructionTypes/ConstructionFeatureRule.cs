/*
 * Feature-rule type extending ConstructionRule: it reports kConstructionFeatureRule, routes
 * visitors to visit_ConstructionFeatureRule and, unlike its base, has public constructors.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes {
  public class ConstructionFeatureRule : ConstructionRule {
    public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type() {
      return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConstructionFeatureRule;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType) {
      // Falls back to ConstructionRule.IsKindOf, so asking a feature rule about kConstructionRule
      // also returns true through the base check.
      if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConstructionFeatureRule)
        return true;
      return base.IsKindOf(objType);
    }
    public unsafe ConstructionFeatureRule(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj) {
    }
    public ConstructionFeatureRule() {
    }
    public override void Accept(Autodesk.AdvanceSteel.Modelling.IVisitor visitor) {
      visitor.visit_ConstructionFeatureRule(this);
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      // Both branches forward the same flag to ConstructionRule.Dispose; this class adds no
      // cleanup of its own.
      if (disposing) {
        base.Dispose(true);
      } else {
        base.Dispose(false);
      }
    }
  }
}
