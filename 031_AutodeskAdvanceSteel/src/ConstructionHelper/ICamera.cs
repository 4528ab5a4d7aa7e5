namespace Autodesk.AdvanceSteel.ConstructionHelper {
  /// <summary>
  /// This C# interface wraps ICamera C++ interface.
  /// </summary>
  public interface ICamera
  {
    /// <summary>
    /// This C# interface wraps getCameraCS() method.
    /// </summary>
    Geometry.Matrix3d CameraCS {
      /// <summary>
///  Returns the camera (CS) coordinate system. The coordinate system is defined by the projection direction (towards the scene in the 3d world like the human eyes), the 
///  right direction on the screen and the up direction on the screen. The 4-th column denotes the projection reference point. The camera looks 
///             at the origin of the coordinate system.
//
// Parameters: None
//
// Returns: The camera coordinate system in the world space.
      /// </summary>
      get;
    }
    /// <summary>
    /// This C# interface wraps getCameraType() method.
    /// </summary>
    string CameraType {
      /// <summary>
/// gets camera type
//
// Parameters: None
//
// Returns: string
      /// </summary>
      get;
      /// <summary>
///  sets camera type
///  
// Parameters: None
//
// Returns: void
      /// </summary>
      set;
    }
    /// <summary>
    /// This C# interface wraps Description property.
    /// </summary>
    string Description {
      /// <summary>
/// gets the camera description
//
// Parameters: None
//
// Returns: string
      /// </summary>
      get;
      /// <summary>
///  sets the camera description
///  
// Parameters: None
//
// Returns: void
      /// </summary>
      set;
    }
    /// <summary>
    /// This C# interface wraps getZClipping() method.
    /// </summary>
    void getZClipping(out eZClip eSide, out double upper, out double lower);
    /// <summary>
    /// This C# interface wraps Scale property.
    /// </summary>
    double Scale {
      /// <summary>
/// gets the camera scale
//
// Parameters: None
//
// Returns: double
      /// </summary>
      get;
      /// <summary>
///  sets the camera scale
///  
// Parameters: None
//
// Returns: void
      /// </summary>
      set;
    }
    /// <summary>
    /// This C# interface wraps DetailStyle property.
    /// </summary>
    int DetailStyle {
      /// <summary>
/// gets the id of detail style
//
// Parameters: None
//
// Returns: detail style id
      /// </summary>
      get;
      /// <summary>
/// sets the id of detail style
//
// Parameters: None
//
// Returns: void
      /// </summary>
      set;
    }
    /// <summary>
    /// This C# interface wraps DetailStyleLocation property.
    /// </summary>
    int DetailStyleLocation {
      /// <summary>
/// location of camera detail style
//
// Parameters: None
//
// Returns: location of detail style
      /// </summary>
      get;
      /// <summary>
/// sets the camera detail style location
//
// Parameters: None
//
// Returns: void
      /// </summary>
      set;
    }
    /// <summary>
    /// This C# interface wraps hasXSize() method.
    /// </summary>
    bool hasXSize(out double dSize);
    /// <summary>
    /// This C# interface wraps hasYSize() method.
    /// </summary>
    bool hasYSize(out double dSize);
    /// <summary>
    /// This C# interface wraps SupportsDetailingDisable property.
    /// </summary>
    bool SupportsDetailingDisable {
      /// <summary>
///  Returns true if current camera has disable detailing option. 
// Parameters: None
//
// Returns: true if current camera has disable detailing option, false on the contrary. True value represents that partial detail disable methods are supported.
      /// </summary>
      get;
    }
    /// <summary>
    /// This C# interface wraps DisableDetailing property.
    /// </summary>
    bool DisableDetailing {
      /// <summary>
///  obtain disable detailing setting
//
// Parameters: None
//
// Returns: true if the detailing is disabled
      /// </summary>
      get;
      /// <summary>
///  sets the current camera disable detailing option
//
// Parameters: None
//
// Returns: void
      /// </summary>
      set;
    }
    /// <summary>
    /// This C# interface wraps TypeDescription property.
    /// </summary>
    string TypeDescription {
      /// <summary>
/// Provides camera type description, in case this camera cannot provide the type.
//
// Parameters: None
//
// Returns: string obtained
      /// </summary>
      get;
    }
    /// <summary>
    /// This C# interface wraps GeomExtents() method.
    /// </summary>
    Geometry.Extents GeomExtents(Geometry.Matrix3d curCS);
    /// <summary>
    /// This C# interface wraps SetObjectsFilteredForDetailing() method.
    /// Use this method to set the objects filtered for detailing for this camera.
    ///  Set pointer to the objects to be filtered for detailing.
    //
    // Parameters:
    //  IN:  objIds     -  IDs of objects to be filtered for detailing
    //
    // Returns: void
    /// </summary>
    void SetObjectsFilteredForDetailing(System.Collections.Generic.IEnumerable<CADLink.Database.ObjectId> objIds);
    /// <summary>
    /// This C# interface wraps ResetObjectsFilteredForDetailing() method.
    /// Use this method to enable subsequent updates of objects filtered for detailing.
    //
    // Returns: void
    /// </summary>
    void ResetObjectsFilteredForDetailing();
    /// <summary>
    /// This C# interface wraps MarkObjectsFilteredForDetailing() method.
    /// Use this method to mark all filtered objects visible and disable subsequent updates of filtered object list.
    //
    // Returns: void
    /// </summary>
    void MarkObjectsFilteredForDetailing();
    /// <summary>
    /// This C# interface wraps GetObjectFilteredForDetailing() method.
    /// Get the objects filtered for detailing for this camera.
    //
    // Parameters:
    //   objIds     -  IDs of objects to be filtered for detailing
    // Returns: true if at least one object is filtered for detailing
    ///  false if none object is filtered for detailing
    /// </summary>
    bool GetObjectsFilteredForDetailing(out System.Collections.Generic.IEnumerable<CADLink.Database.ObjectId> objIds);
    /// <summary>
    /// This C# interface wraps GetCADObjectsFilteredForDetailing() method.
    /// Get the CAD objects filtered for detailing for this camera.
    //
    // Parameters:
    //   objIds     -  IDs of objects to be filtered for detailing
    // Returns: true if at least one object is filtered for detailing
    //  false if none object is filtered for detailing
    /// </summary>
    bool GetCADObjectsFilteredForDetailing(out System.Collections.Generic.IEnumerable<CADLink.Database.ObjectId> objIds);
    /// <summary>
    /// This C# interface wraps GetASAndDrivenObjectsFilteredForDetailing() method.
    /// Get the Advance Steel and Drivens objects marked for detailing for this camera.
    //
    // Parameters:
    //   objIds     -  IDs of objects to be filtered for detailing
    // Returns: true if at least one object is filtered for detailing
    //  false if none object is filtered for detailing
    /// </summary>
    bool GetASAndDrivenObjectsFilteredForDetailing(out System.Collections.Generic.IEnumerable<CADLink.Database.ObjectId> objIds);
    /// <summary>
    /// This C# interface wraps DetailingFilterEnabled property.
    /// </summary>
    bool DetailingFilterEnabled {
      /// <summary>
///  Returns true if object filter is enabled. 
// Parameters: None
//
// Returns: true if current camera has object filter enabled, false on the contrary. True value represents that partial detail disable methods are supported.
      /// </summary>
      get;
      /// <summary>
///  set object filter to enable or disable. Set m_bDetailingFilterEnabled value. Method works only when updatableFilter is enabled.
//
// Parameters:
//  IN:
//   bEnable    - specifies whether to set the detailing filter enabled or not.
//
// Returns: true if set method is supported for current camera object, false on the contrary.
      /// </summary>
      set;
    }
  }
}
