namespace Autodesk.AdvanceSteel.ConstructionTypes
{
  /// <summary>
  /// The other half of Filer: a version and named items, kept by the native filer.
  /// </summary>
  public partial class Filer
  {
    /// <summary>
    /// A new, empty filer (version 0, no items).
    /// </summary>
    public unsafe Filer()
      : this(NativeMethods.NewFiler())
    {
    }

    public unsafe int ReadVersion() {
      int version = NativeMethods.FilerReadVersion(m_pNative);
      System.GC.KeepAlive(this);
      return version;
    }
    public unsafe void WriteVersion(int nVersion) {
      NativeMethods.FilerWriteVersion(m_pNative, nVersion);
      System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Null for an item never written.
    /// </summary>
    public unsafe object ReadItem(string itemName) {
      object value = NativeMethods.FilerReadItem(m_pNative, itemName);
      System.GC.KeepAlive(this);
      return value;
    }
    public unsafe void WriteItem(object value, string itemName) {
      NativeMethods.FilerWriteItem(m_pNative, value, itemName);
      System.GC.KeepAlive(this);
    }
    public unsafe int Length() {
      int length = NativeMethods.FilerGetItems(m_pNative).Count;
      System.GC.KeepAlive(this);
      return length;
    }
    public unsafe System.Collections.Generic.Dictionary<string, object> GetItems() {
      var items = new System.Collections.Generic.Dictionary<string, object>(NativeMethods.FilerGetItems(m_pNative));
      System.GC.KeepAlive(this);
      return items;
    }
    private unsafe void FinalizeNative() {
      if (m_pNative != null) {
        NativeMethods.ReleaseObject(m_pNative);
        m_pNative = null;
      }
      System.GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The other half of UserAutoConstructionObject: the joint's state loaded from a filer and its created objects.
  /// </summary>
  public partial class UserAutoConstructionObject
  {
    /// <summary>
    /// A filer of another kind is copied into a native one first.
    /// </summary>
    public virtual unsafe void Load(IFiler filer) {
      if (m_pFilerObject != null && filer != null) {
        Filer own = filer as Filer;
        if (own == null) {
          own = new Filer(NativeMethods.NewFiler());
          own.WriteVersion(filer.ReadVersion());
          foreach (var item in filer.GetItems())
            own.WriteItem(item.Value, item.Key);
        }
        Module1.UserAutoConstructionObject_Load((ASObjectsAPI.UserAutoConstructionObject*)m_pFilerObject, own.Native);
      }
      System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Replaces the created objects; entries without an object are skipped.
    /// </summary>
    public virtual unsafe void SetCreatedObjects(System.Collections.Generic.IEnumerable<CreatedObjectInformation> objects, bool bCreationStatus) {
      if (m_pFilerObject != null) {
        var joint = (ASObjectsAPI.UserAutoConstructionObject*)m_pFilerObject;
        Module1.UserAutoConstructionObject_ClearCreated(joint);
        foreach (CreatedObjectInformation info in objects) {
          if (info != null && info.CreatedObject != null)
            Module1.UserAutoConstructionObject_AddCreated(joint, info.CreatedObject.GetFilerObject(), info.Tag);
        }
        Module1.UserAutoConstructionObject_SetCreationStatus(joint, bCreationStatus);
      }
      System.GC.KeepAlive(this);
    }
  }
}

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
  using System;
  using System.Collections.Generic;
  using Autodesk.AdvanceSteel.CADAccess;
  using Autodesk.AdvanceSteel.CADLink.Database;
  using Autodesk.AdvanceSteel.Geometry;

  public partial class UserAutoConstructionObject
  {
    /// <summary>
    /// A new joint of the rule in the current drawing, driven by the given objects (one input group each), its
    /// state loaded from the filer when there is one.
    /// </summary>
    public unsafe UserAutoConstructionObject(string ruleName, List<Tuple<FilerObject, Point3d>> inputDrivers, IFiler pFiler, object pTemplate, List<Point3d> additionalInputPoints)
      : this(Module1.NewJoint(ruleName))
    {
      var objects = new List<FilerObject>();
      var groups = new List<int>();
      foreach (var driver in inputDrivers)
      {
        objects.Add(driver.Item1);
        groups.Add(groups.Count);
      }
      SetInputObjects(objects, groups);
      if (pFiler != null)
        Load(pFiler);
    }

    private unsafe void ProcessDisposing() {
      m_pJointDlgHandler = null;
      m_pSMJointDlgHandler = null;
    }
  }

  /// <summary>
  /// The other half of ConstructionElement: the objects that drive it and those it drives.
  /// </summary>
  public partial class ConstructionElement
  {
    public unsafe IEnumerable<ObjectId> Drivers
    {
      get { return Ids("Drivers"); }
    }

    public unsafe IEnumerable<ObjectId> Drivens
    {
      get { return Ids("Drivens"); }
    }

    private unsafe List<ObjectId> Ids(string relation)
    {
      var ids = new List<ObjectId>();
      if (m_pFilerObject != null)
        foreach (long handle in NativeMethods.Handles(m_pFilerObject, relation))
          ids.Add(IdOf(handle));
      GC.KeepAlive(this);
      return ids;
    }
  }
}
