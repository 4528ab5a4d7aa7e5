/*
 * Wraps a native AcDbDatabase pointer and exposes save, save-as, open and close-input calls. Each
 * call reads the stored pointer, calls the native routine, and returns true only when the routine
 * reports a zero status. A null pointer or a null path makes the call return false without
 * reaching native code. The pointer comes from the public constructor or the Native setter, and
 * Internal hands the same address back as an IntPtr.
 */
using System;
using Autodesk.AdvanceSteel.CADLink.InteropServices;

namespace Autodesk.AdvanceSteel.CADLink.Database
{
  public partial class Database : IDisposable
  {
    unsafe private AcDbDatabase* m_pNative;

    public unsafe bool Save()
    {
      AcDbDatabase* pDatabase;
      bool ok = false;

      pDatabase = m_pNative;
      if (pDatabase != null)
      {
        ok = AcDbDatabase.acdbSave(pDatabase) == 0 ? true : false;
      }
      // Keeps this wrapper reachable until the native call has returned, so it cannot be collected
      // while its pointer is in use.
      GC.KeepAlive(this);
      return (ok);
    }

    public unsafe bool SaveAs(string filePath)
    {
      AcDbDatabase* pDatabase;
      char* wzBuffer;
      bool ok = false;

      if (filePath != null)
      {
        wzBuffer = CADLinkInteropServices.NativeBuffer(filePath);
        pDatabase = m_pNative;
        if (pDatabase != null)
        {
          // Passes the fixed version kDHL_1032 on every save-as; any nonzero status counts as
          // failure.
          ok = AcDbDatabase.SaveAs(pDatabase, wzBuffer, true, AcDb.AcDbDwgVersion.kDHL_1032, null) == 0 ? true : false;
        }
      }
      GC.KeepAlive(this);
      return (ok);
    }

    public unsafe bool Open(string filePath)
    {
      AcDbDatabase* pDatabase;
      char* wzBuffer;
      bool ok = false;

      if (filePath != null)
      {
        wzBuffer = CADLinkInteropServices.NativeBuffer(filePath);
        pDatabase = m_pNative;
        if (pDatabase != null)
        {
          // Opens the file for reading while letting other readers share it.
          ok = AcDbDatabase.ReadDwgFile(pDatabase, wzBuffer, AcDbDatabase.OpenMode.kForReadAndReadShare, false, null) == 0 ? true : false;
        }
      }
      GC.KeepAlive(this);
      return (ok);
    }

    public unsafe bool CloseInput(bool bCloseFile)
    {
      AcDbDatabase* pDatabase;
      bool ok = false;

      pDatabase = m_pNative;
      if (pDatabase != null)
      {
        ok = AcDbDatabase.CloseInput(pDatabase, bCloseFile) == 0 ? true : false;
      }
      GC.KeepAlive(this);
      return (ok);
    }

    unsafe public IntPtr Internal { get { IntPtr internalDatabase = (IntPtr)m_pNative; return (internalDatabase); } }

    unsafe public Database(AcDbDatabase* pNativeDatabase)
    {
      m_pNative = pNativeDatabase;
    }

    unsafe private Database()
    {
      m_pNative = null;
      return;
    }

    public unsafe AcDbDatabase* Native
    {
      get
      {
        return(m_pNative);
      }

      set
      {
        m_pNative = value;
      }
    }

    /// <summary>
    /// Has no cleanup of its own, so disposing leaves the native database as it was; whoever
    /// supplied the pointer remains responsible for it.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
