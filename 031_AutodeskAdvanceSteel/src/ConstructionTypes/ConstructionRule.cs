/*
 * Base type for construction rules: it reports kConstructionRule, dispatches visitors to
 * visit_ConstructionRule and hands pTrueObj to FilerObject; its constructors are protected, so it
 * is constructed through derived types such as ConstructionFeatureRule.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes {
  public class ConstructionRule : Autodesk.AdvanceSteel.CADAccess.FilerObject {
    public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type() {
      return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConstructionRule;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType) {
      // Checked before the base, so kConstructionRule matches here and every other kind is decided
      // by FilerObject.IsKindOf.
      if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConstructionRule)
        return true;
      return base.IsKindOf(objType);
    }
    protected unsafe ConstructionRule(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj) {
    }
    protected ConstructionRule() {
    }
    private void Destroy() {
    }
    public override void Accept(Autodesk.AdvanceSteel.Modelling.IVisitor visitor) {
      visitor.visit_ConstructionRule(this);
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        // The try/finally keeps base.Dispose(true) running even when Destroy throws.
        try {
          this.Destroy();
        }
        finally {
          base.Dispose(true);
        }
      } else {
        base.Dispose(false);
      }
    }
  }
}
