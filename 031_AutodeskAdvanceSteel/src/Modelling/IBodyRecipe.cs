namespace Autodesk.AdvanceSteel.Modelling {
  /// <summary>
  /// This C# interface wraps IBodyRecipe C++ interface.
  /// </summary>
  public interface IBodyRecipe
  {
    /// <summary>
    /// This C# interface wraps Profiles property.
    /// </summary>
    Geometry.Polyline3d[] Profiles {
      // Profile outlines of the body.
      get;
      // Replaces the whole profile array.
      set;
    }
    /// <summary>
    /// This C# interface wraps ExtrusionDirection property.
    /// </summary>
    Geometry.Vector3d ExtrusionDirection {
      // Direction in which the profiles are extruded.
      get;
      // Sets the extrusion direction.
      set;
    }
    /// <summary>
    /// This C# interface wraps Mat2WCS property.
    /// </summary>
    Geometry.Matrix3d Mat2WCS {
      // Transform from recipe coordinates to WCS.
      get;
      // Sets the transform to WCS.
      set;
    }
    /// <summary>
    /// This C# interface wraps Type property.
    /// </summary>
    eRecipeType Type {
      // Kind of recipe, which decides how the profiles are used.
      get;
      // Sets the recipe kind.
      set;
    }
  }
}
