/*
 * Abstract base deriving from ASInteropServicesRoot with only a public parameterless constructor.
 */
namespace Autodesk.AdvanceSteel.InteropServices {
  public abstract class ASInteropServices : ASInteropServicesRoot {
    public ASInteropServices() {
    }
  }
}
