using System;

namespace Autodesk.AdvanceSteel.CADLink.Database
{
  /// <summary>
  /// The other half of Database, as part 018 calls it: a new empty database, and letting go of the native one.
  /// </summary>
  public partial class Database
  {
    /// <summary>
    /// A new, empty DWG database that no document holds yet.
    /// </summary>
    public static unsafe Database CreateDatabase(bool bBuildDefaultDrawing, bool bNoDocument)
    {
      return new Database(AcDbDatabase.Create());
    }

    /// <summary>
    /// The file the database was read from or saved to ("" for one never read or saved).
    /// </summary>
    public unsafe string FileName
    {
      get
      {
        string name = m_pNative != null ? NativeMethods.GetDrawingFileName(m_pNative) : "";
        GC.KeepAlive(this);
        return name;
      }
    }

    /// <summary>
    /// The wrapper lets go of its native database; a destroyed database is released this way last.
    /// </summary>
    public unsafe void ReleaseDatabase()
    {
      m_pNative = null;
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The other half of ObjectId: the id of an old id (the object's handle), and its handle, hexadecimal as the drawing
  /// writes it.
  /// </summary>
  public partial class ObjectId
  {
    unsafe public ObjectId(IntPtr oldId)
    {
      AstDbObjectId native = default(AstDbObjectId);
      AstDbObjectId.setHandle(&native, (long)oldId);
      m_pNative = AstDbObjectId.Construct((AstDbObjectId*)NativeRuntime.New(40uL), &native);
    }

    public string Handle
    {
      get { return ((long)AsOldId()).ToString("X"); }
    }
  }
}
