/*
 * Declares an empty class whose only member is a public parameterless constructor.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
  public class MaterialResolverManager
  {
    public MaterialResolverManager() { }
  }
}
