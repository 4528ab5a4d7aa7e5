/*
 * Exposes a native effort object as force and moment values. The Force and Moment setters take
 * whole Vector3d values, while ForceX through MomentZ read and write single components, each
 * through its own NativeMethods call. Every accessor checks m_pNative first: with a null pointer,
 * getters return 0.0 and setters do nothing. Each accessor ends with GC.KeepAlive, so the wrapper
 * cannot be collected while its native pointer is in use.
 */
namespace Autodesk.AdvanceSteel.StructuralAnalysis {
  public partial class Effort : System.IDisposable {
    /// <summary>
    /// Protected, so derived classes can read or assign it; Native returns it as is.
    /// </summary>
    protected unsafe ASObjectsAPI.Effort* m_pNative;
    private void Destroy() {
      this.FinalizeNative();
    }
    public unsafe Autodesk.AdvanceSteel.Geometry.Vector3d Force {
      set {
        // Both the pointer and the vector must be non-null; a null vector is ignored rather than
        // clearing the force, and only the vector's Native pointer is passed, cast to
        // AstGeomVector3d*.
        if (m_pNative != null && value != (Autodesk.AdvanceSteel.Geometry.Vector3d)null)
          NativeMethods.SetEffortForce(m_pNative, (AstGeomVector3d*) value.Native);
        System.GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// Write-only like Force; there is no whole-vector getter, so reading back goes through
    /// MomentX, MomentY and MomentZ.
    /// </summary>
    public unsafe Autodesk.AdvanceSteel.Geometry.Vector3d Moment {
      set {
        if (m_pNative != null && value != (Autodesk.AdvanceSteel.Geometry.Vector3d)null)
          NativeMethods.SetEffortMoment(m_pNative, (AstGeomVector3d*) value.Native);
        System.GC.KeepAlive(this);
      }
    }
    public unsafe double ForceX {
      get {
        // The pointer is copied to a local that shadows the field and num starts at 0.0, so with a
        // null pointer ForceX returns 0.0 and an assignment such as ForceX = 5.0 is discarded.
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        double num = 0.0;
        if (m_pNative != null)
          num = NativeMethods.GetEffortForceX(m_pNative);
        System.GC.KeepAlive(this);
        return num;
      }
      set {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        if (m_pNative != null)
          NativeMethods.SetEffortForceX(m_pNative, value);
        System.GC.KeepAlive(this);
      }
    }
    public unsafe double ForceY {
      get {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        double num = 0.0;
        if (m_pNative != null)
          num = NativeMethods.GetEffortForceY(m_pNative);
        System.GC.KeepAlive(this);
        return num;
      }
      set {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        if (m_pNative != null)
          NativeMethods.SetEffortForceY(m_pNative, value);
        System.GC.KeepAlive(this);
      }
    }
    public unsafe double ForceZ {
      get {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        double num = 0.0;
        if (m_pNative != null)
          num = NativeMethods.GetEffortForceZ(m_pNative);
        System.GC.KeepAlive(this);
        return num;
      }
      set {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        if (m_pNative != null)
          NativeMethods.SetEffortForceZ(m_pNative, value);
        System.GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// Components are separate calls, so setting MomentX, MomentY and MomentZ takes three native
    /// calls where the Moment setter takes one.
    /// </summary>
    public unsafe double MomentX {
      get {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        double num = 0.0;
        if (m_pNative != null)
          num = NativeMethods.GetEffortMomentX(m_pNative);
        System.GC.KeepAlive(this);
        return num;
      }
      set {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        if (m_pNative != null)
          NativeMethods.SetEffortMomentX(m_pNative, value);
        System.GC.KeepAlive(this);
      }
    }
    public unsafe double MomentY {
      get {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        double num = 0.0;
        if (m_pNative != null)
          num = NativeMethods.GetEffortMomentY(m_pNative);
        System.GC.KeepAlive(this);
        return num;
      }
      set {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        if (m_pNative != null)
          NativeMethods.SetEffortMomentY(m_pNative, value);
        System.GC.KeepAlive(this);
      }
    }
    public unsafe double MomentZ {
      get {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        double num = 0.0;
        if (m_pNative != null)
          num = NativeMethods.GetEffortMomentZ(m_pNative);
        System.GC.KeepAlive(this);
        return num;
      }
      set {
        ASObjectsAPI.Effort* m_pNative = this.m_pNative;
        if (m_pNative != null)
          NativeMethods.SetEffortMomentZ(m_pNative, value);
        System.GC.KeepAlive(this);
      }
    }
    /// <summary>
    /// Returns the raw pointer without KeepAlive, so callers that use it must keep this Effort
    /// alive themselves.
    /// </summary>
    public unsafe ASObjectsAPI.Effort* Native {
      get {
        return this.m_pNative;
      }
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      // Both branches reach FinalizeNative, directly or through Destroy.
      if (disposing) {
        this.Destroy();
      } else {
        this.FinalizeNative();
      }
    }
    public void Dispose() {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
