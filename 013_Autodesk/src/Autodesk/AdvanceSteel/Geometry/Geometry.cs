/*
 * Wraps native 2D and 3D ray objects, orders 3D points along a direction, and computes angle
 * constants once before first use. Each Set call hands the wrapper's m_pNative pointer and the
 * arguments' Native values to a Module1 function, keeps the wrapper alive past the call and
 * returns it so calls can be chained. Dispose runs OnDisposing before the base cleanup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Geometry
{
  /// <summary>
  /// 2D curve for rays.
  /// </summary>
  public partial class Ray2d : Curve2d
  {
    /// <summary>
    /// With disposing true, base.Dispose(true) sits in a finally, so base cleanup still runs if
    /// OnDisposing throws; on the false path OnDisposing is skipped and only the base runs.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          OnDisposing();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        base.Dispose(false);
      }
    }

    public unsafe Ray2d Set(Point2d ptStart, Point2d ptEnd)
    {
      Module1.adf((AstGeomRay2d*) this.m_pNative, ptStart.Native, ptEnd.Native);
      // Keeps the wrapper reachable until Module1.adf returns, so its finalizer cannot run while
      // m_pNative is still in use.
      GC.KeepAlive((object) this);
      return this;
    }

    /// <summary>
    /// Sets the starting point and direction vector.
    /// </summary>
    public unsafe Ray2d Set(Point2d ptStart, Vector2d vDir)
    {
      Module1.adf((AstGeomRay2d*) this.m_pNative, ptStart.Native, vDir.Native);
      GC.KeepAlive((object) this);
      return this;
    }

    /// <summary>Gets/Sets native C++ object used internally for the interoperability.</summary>
    public unsafe AstGeomRay2d* Native
    {
      get
      {
        return (AstGeomRay2d*) this.m_pNative;
      }
      set
      {
        // The setter does not assign m_pNative; it passes the current pointer and the new value to
        // Module1.adh.
        Module1.adh((AstGeomRay2d*) this.m_pNative, value);
        GC.KeepAlive((object) this);
      }
    }
    
    private void OnDisposing() { }
  }
  
  /// <summary>
  /// 3D curve for rays.
  /// </summary>
  public partial class Ray3d : Curve3d
  {
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          OnDisposing();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        base.Dispose(false);
      }
    }
    
    public unsafe Ray3d Set(Point3d ptStart, Point3d ptEnd)
    {
      // Both Set overloads call Module1.xz with m_pNative viewed as AstGeomLine3d*, and the Native
      // type of the second argument selects the overload.
      Module1.xz((AstGeomLine3d*) this.m_pNative, ptStart.Native, ptEnd.Native);
      GC.KeepAlive((object) this);
      return this;
    }

    /// <summary>
    /// Sets the starting point and direction vector.
    /// </summary>
    public unsafe Ray3d Set(Point3d ptStart, Vector3d vDir)
    {
      Module1.xz((AstGeomLine3d*) this.m_pNative, ptStart.Native, vDir.Native);
      GC.KeepAlive((object) this);
      return this;
    }

    /// <summary>Gets/Sets native C++ object used internally for the interoperability.</summary>
    public unsafe AstGeomRay3d* Native
    {
      get
      {
        return (AstGeomRay3d*) this.m_pNative;
      }
      set
      {
        Module1.adi((AstGeomRay3d*) this.m_pNative, value);
        GC.KeepAlive((object) this);
      }
    }
    
    private void OnDisposing() { }
  }

  public class GeometryUtils
  {
    public static double PI;
    public static double PIDIV180;
    public static double PIDIV2;
    
    static GeometryUtils()
    {
      // Acos(-1.0) yields π, so PIDIV180 is about 0.0174533 and PIDIV2 about 1.5707963.
      double num = Math.Acos(-1.0);
      PI = num;
      PIDIV180 = num / 180;
      PIDIV2 = num * 0.5;
    }

    private GeometryUtils()
    {
    }
  }
  
  public class IPoint3dComparer : IEqualityComparer<Point3d>, IComparer<Point3d>
  {
	  /// <summary>
	  /// Per instance, so each comparer keeps the direction passed to its own constructor.
	  /// </summary>
	  private Vector3d _sortDir;
    
    public IPoint3dComparer(Vector3d sortDir)
    {
      // A null direction falls back to Vector3d.kXAxis, so points are then ordered along X.
      if (null == sortDir)
        _sortDir = Vector3d.kXAxis;
      else
        _sortDir = sortDir;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool Equals(Point3d x, Point3d y)
    {
      return x.IsEqualTo(y);
    }

    public virtual int GetHashCode(Point3d point)
    {
      return point.GetHashCode();
    }

    public virtual int Compare(Point3d x, Point3d y)
    {
      // The sign of x.Subtract(y) dotted with _sortDir gives the order: 2.5 returns 1, -0.1
      // returns -1, and 0 or NaN returns 0, so points whose difference is perpendicular to the
      // direction compare as equal here.
      double num = x.Subtract(y).DotProduct(_sortDir);
      if (num > 0.0)
        return 1;
      return num < 0.0 ? -1 : 0;
    }
  }
}
