using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.Modeler
{
  /// <summary>
  /// A factory of an external modeler that the steel engine can build bodies with (part 018 registers the host's).
  /// </summary>
  public interface IExternalModelerFactory
  {
  }

  /// <summary>
  /// The modelers the engine builds bodies with: external modelers' factories, registered in turn, and the type of
  /// the modeler in use (0 the engine's own, a registered factory's type otherwise).
  /// </summary>
  public static class Utilities
  {
    private static readonly List<IExternalModelerFactory> s_factories = new List<IExternalModelerFactory>();
    private static int s_modelerType;

    /// <summary>
    /// Registers the factory; returns the modeler type it is selected by.
    /// </summary>
    public static int RegisterExternalModelerFactory(IExternalModelerFactory factory)
    {
      s_factories.Add(factory);
      return s_factories.Count;
    }

    /// <summary>
    /// Selects the modeler of the type for the bodies the engine builds from now on.
    /// </summary>
    public static void SetModelerType(int modelerType)
    {
      s_modelerType = modelerType;
    }
  }
}
