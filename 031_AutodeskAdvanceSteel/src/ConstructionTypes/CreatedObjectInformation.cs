/*
 * Plain data holder that callers fill after construction: CreatedObject, JointTransferId and
 * Attributes start at null and Tag starts at -1.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes {
  public class CreatedObjectInformation {
    public Autodesk.AdvanceSteel.CADAccess.FilerObject CreatedObject;
    public int Tag;
    public string JointTransferId;
    public System.Collections.Generic.IEnumerable<Autodesk.AdvanceSteel.Modelling.eObjectsAttribute> Attributes;
    public CreatedObjectInformation() {
      this.CreatedObject = null;
      this.Tag = -1;
      this.JointTransferId = null;
      this.Attributes = null;
    }
  }
}
