/*
 * Wraps native plate feature objects in a small managed hierarchy: PlateFeat and four subclasses
 * for contour, edge, shortening and vertex features. Each class returns its own type code from
 * Type(). IsKindOf answers true for that code and otherwise defers to its base, so a subclass also
 * reports as PlateFeat and as any type FeatureObject accepts. Accept sends the object to the
 * visitor method for its concrete class. The Dispose overrides add no cleanup of their own and
 * always pass control to the base Dispose inside a finally block. GetPlate and GetPolygon forward
 * to overloads that take one more argument, using fixed values for it.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
  /// <summary>
  /// Managed representation of a PlateFeat object in AdvanceSteel.
  /// </summary>
  public partial class PlateFeat : FeatureObject
  {
    #region Overrides from base class

    /// <summary>
    /// Returns the fixed type code for this class; each subclass below overrides it with its own
    /// code.
    /// </summary>
    public override FilerObject.eObjectType Type()
    {
      return eObjectType.kPlateFeat;
    }
    /// <summary>
    /// Checks this class's own code first, then walks up the chain, so asking a PlateFeatEdge about
    /// kPlateFeat returns true through this override.
    /// </summary>
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
      if (objType == eObjectType.kPlateFeat)
        return true;
      else
        return base.IsKindOf(objType);
    }
    /// <summary>
    /// Wraps an existing native filer object; the pointer goes to the FeatureObject base unchanged.
    /// </summary>
    protected unsafe PlateFeat(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj)
    {
    }
    /// <summary>
    /// Leaves all setup to the base class's parameterless constructor.
    /// </summary>
    protected PlateFeat()
    {
    }
    #endregion members

    private void Destroy()
    {
    }

    #region new methods 
    /// <summary>
    /// Calls the one-argument overload with false; what that flag selects is decided entirely by
    /// that overload.
    /// </summary>
    public PlateBase GetPlate()
    {
      return GetPlate(false);
    }
    #endregion

    // callback from native side
    public override void Accept(IVisitor visitor)
    {
      // Double dispatch: the visitor receives this object through its PlateFeat-specific method,
      // so it can treat plate features differently without casting.
      visitor.visit_PlateFeat(this);
    }

    #region Freeing unmanaged resources
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool bDisposing)
    {
      // Nothing extra is released here on explicit disposal; all cleanup happens in the base
      // class.
      if (bDisposing)
      {
      }
      // Putting the base call in finally ensures it runs whatever the try block does, so the base
      // cleanup chain is never skipped.
      try
      { }
      finally
      {
        base.Dispose(bDisposing);
      }
    }
    #endregion
  } // PlateFeat class

  /// <summary>
  /// Managed representation of a PlateFeatContour object in AdvanceSteel.
  /// </summary>
  public class PlateFeatContour : PlateFeat
  {
    #region Overrides from base class

    public override FilerObject.eObjectType Type()
    {
      return eObjectType.kPlateFeatContour;
    }
    /// <summary>
    /// A contour matches kPlateFeatContour here and kPlateFeat through PlateFeat's override.
    /// </summary>
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
      if (objType == eObjectType.kPlateFeatContour)
        return true;
      else
        return base.IsKindOf(objType);
    }
    /// <summary>
    /// Internal constructor called from FilerObject. don't call it from outside
    /// </summary>
    /// <param name="pTrueObj"></param>
    internal unsafe PlateFeatContour(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj)
    {
    }
    #endregion members

    private void Destroy()
    {
    }

    // callback from native side
    public override void Accept(IVisitor visitor)
    {
      // Overrides PlateFeat's dispatch, so visitors receive contours through
      // visit_PlateFeatContour instead of visit_PlateFeat.
      visitor.visit_PlateFeatContour(this);
    }

    #region Freeing unmanaged resources
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool bDisposing)
    {
      if (bDisposing)
      {
      }
      try
      { }
      finally
      {
        // Chains into PlateFeat.Dispose, which in turn chains into FeatureObject's Dispose.
        base.Dispose(bDisposing);
      }
    }
    #endregion
  } // PlateFeatContour class

  /// <summary>
  /// Managed representation of a PlateFeatEdge object in AdvanceSteel.
  /// </summary>
  public class PlateFeatEdge : PlateFeat
  {
    #region Overrides from base class

    public override FilerObject.eObjectType Type()
    {
      return eObjectType.kPlateFeatEdge;
    }
    /// <summary>
    /// Matches kPlateFeatEdge, then falls back to PlateFeat's check.
    /// </summary>
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
      if (objType == eObjectType.kPlateFeatEdge)
        return true;
      else
        return base.IsKindOf(objType);
    }
    /// <summary>
    /// Protected, so only this class and its subclasses can wrap a native pointer as an edge
    /// feature.
    /// </summary>
    protected unsafe PlateFeatEdge(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj)
    {
    }
    protected PlateFeatEdge()
    {
    }
    #endregion members

    private void Destroy()
    {
    }

    // callback from native side
    public override void Accept(IVisitor visitor)
    {
      // Edge features reach the visitor through visit_PlateFeatEdge, not visit_PlateFeat.
      visitor.visit_PlateFeatEdge(this);
    }

    #region Freeing unmanaged resources
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool bDisposing)
    {
      if (bDisposing)
      {
      }
      try
      { }
      finally
      {
        // Same chaining as the other subclasses: PlateFeat, then FeatureObject.
        base.Dispose(bDisposing);
      }
    }
    #endregion
  } // PlateFeatEdge classs

  /// <summary>
  /// Managed representation of a PlateFeatShortening object in AdvanceSteel.
  /// </summary>
  public class PlateFeatShortening : PlateFeat
  {
    #region Overrides from base class

    public override FilerObject.eObjectType Type()
    {
      return eObjectType.kPlateFeatShortening;
    }
    /// <summary>
    /// Matches kPlateFeatShortening, then falls back to PlateFeat's check.
    /// </summary>
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
      if (objType == eObjectType.kPlateFeatShortening)
        return true;
      else
        return base.IsKindOf(objType);
    }
    /// <summary>
    /// Internal constructor called from FilerObject. don't call it from outside
    /// </summary>
    /// <param name="pTrueObj"></param>
    internal unsafe PlateFeatShortening(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj)
    {
    }
    #endregion members

    private void Destroy()
    {
    }

    // callback from native side
    public override void Accept(IVisitor visitor)
    {
      // Shortenings reach the visitor through visit_PlateFeatShortening.
      visitor.visit_PlateFeatShortening(this);
    }

    #region Freeing unmanaged resources
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool bDisposing)
    {
      if (bDisposing)
      {
      }
      try
      { }
      finally
      {
        // Base disposal runs in finally, as in the sibling classes.
        base.Dispose(bDisposing);
      }
    }
    #endregion
  } // PlateFeatShortening class

  /// <summary>
  /// Managed representation of a PlateFeatVertex object in AdvanceSteel.
  /// </summary>
  public partial class PlateFeatVertex : PlateFeat
  {
    #region Overrides from base class

    public override FilerObject.eObjectType Type()
    {
      return eObjectType.kPlateFeatVertex;
    }
    /// <summary>
    /// Matches kPlateFeatVertex, then falls back to PlateFeat's check.
    /// </summary>
    public override bool IsKindOf(FilerObject.eObjectType objType)
    {
      if (objType == eObjectType.kPlateFeatVertex)
        return true;
      else
        return base.IsKindOf(objType);
    }
    protected unsafe PlateFeatVertex(ASObjectsAPI.FilerObject* pTrueObj)
      : base(pTrueObj)
    {
    }
    protected PlateFeatVertex()
    {
    }
    #endregion members

    private void Destroy()
    {
    }

    /// <summary>
    /// Uses 0.1 as the second argument of the two-argument overload; both the bool result and the
    /// out polygon come straight from that overload.
    /// </summary>
    public bool GetPolygon(out Polyline3d polygon)
    {
      return GetPolygon(out polygon, 0.1);
    }

    // callback from native side
    public override void Accept(IVisitor visitor)
    {
      // Vertex features reach the visitor through visit_PlateFeatVertex.
      visitor.visit_PlateFeatVertex(this);
    }

    #region Freeing unmanaged resources
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool bDisposing)
    {
      if (bDisposing)
      {
        // Unlike its siblings, this class calls Destroy on explicit disposal; Destroy is empty
        // here, so the effect is the same.
        Destroy();
      }
      try
      { }
      finally
      {
        // Base disposal still runs even if the call above throws, because it sits in finally.
        base.Dispose(bDisposing);
      }
    }
    #endregion
  } // PlateFeatVertex class
}
