/*
 * Construction-element type that reports kConstructionElem, routes visitors to
 * visit_ConstructionElement, and passes pTrueObj and disposal on to its FilerObject base.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes {
  public partial class ConstructionElement : Autodesk.AdvanceSteel.CADAccess.FilerObject {
    public override Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType Type() {
      return Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConstructionElem;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override bool IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType objType) {
      // Its own kind is checked first and everything else goes to FilerObject.IsKindOf, so
      // kConstructionElem returns true here and any other kind is answered by the base chain.
      if (objType == Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kConstructionElem)
        return true;
      return base.IsKindOf(objType);
    }
    protected unsafe ConstructionElement(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj) {
    }
    protected ConstructionElement() {
    }
    private void Destroy() {
    }
    public int AdjustGeometryToWorkingPlanes() {
      // The parameterless form always passes true to the overload that takes a bool.
      return this.AdjustGeometryToWorkingPlanes(true);
    }
    public override void Accept(Autodesk.AdvanceSteel.Modelling.IVisitor visitor) {
      visitor.visit_ConstructionElement(this);
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      // The finally block makes base.Dispose(true) run even if Destroy throws; the Dispose(false)
      // path skips Destroy and goes straight to base.Dispose(false).
      if (disposing) {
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
    public enum eApprovalStatus {
      kNotSet,
      kRevised,
      kComment,
      kApproved,
      kRejected,
    }
  }
}
