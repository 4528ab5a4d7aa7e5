namespace Autodesk.AdvanceSteel.StructuralAnalysis
{
  /// <summary>
  /// The other half of Effort, as part 018 calls it: the short names of its force and moment (F, M, Fx ... Mz, the
  /// same values as Force, Moment, ForceX ... MomentZ) and the name of its load case. The native effort holds the six
  /// values only: the load case name stays with the wrapper.
  /// </summary>
  public partial class Effort
  {
    private string m_loadCaseName = "";

    public string LoadCaseName
    {
      get { return m_loadCaseName; }
      set { m_loadCaseName = value; }
    }

    public Autodesk.AdvanceSteel.Geometry.Vector3d F
    {
      get { return new Autodesk.AdvanceSteel.Geometry.Vector3d(ForceX, ForceY, ForceZ); }
      set { Force = value; }
    }

    public Autodesk.AdvanceSteel.Geometry.Vector3d M
    {
      get { return new Autodesk.AdvanceSteel.Geometry.Vector3d(MomentX, MomentY, MomentZ); }
      set { Moment = value; }
    }

    public double Fx { get { return ForceX; } set { ForceX = value; } }

    public double Fy { get { return ForceY; } set { ForceY = value; } }

    public double Fz { get { return ForceZ; } set { ForceZ = value; } }

    public double Mx { get { return MomentX; } set { MomentX = value; } }

    public double My { get { return MomentY; } set { MomentY = value; } }

    public double Mz { get { return MomentZ; } set { MomentZ = value; } }
  }
}
