namespace Autodesk.AdvanceSteel.ExternalDb
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  /// <summary>
  /// The other half of UidDictionary, as part 018 calls it: the handle of the object with a unique id, and marking
  /// the dictionary to be worked out again.
  /// </summary>
  public partial class UidDictionary
  {
    /// <summary>
    /// The handle (hexadecimal) of the object with the unique id; "" when the drawing holds none.
    /// </summary>
    public unsafe string GetHandle(Guid uid) {
      string handle = NativeMethods.UidDictionaryGetHandle(this.m_pDict, uid);
      GC.KeepAlive(this);
      return handle;
    }

    public unsafe void SetDirty() {
      NativeMethods.UidDictionarySetDirty(this.m_pDict);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The other half of FilerObjectSaveDescriptor, as part 018 calls it: the object's unique id, and the descriptor
  /// written to a stream (the count of its bytes, then the bytes) and read back from one.
  /// </summary>
  public partial class FilerObjectSaveDescriptor
  {
    public unsafe Guid Id {
      get {
        Guid id = NativeMethods.DescriptorId(this.m_pNative);
        GC.KeepAlive(this);
        return id;
      }
    }

    public unsafe int GetNumBytes() {
      int count = sizeof(int) + NativeMethods.DescriptorBytes(this.m_pNative).Length;
      GC.KeepAlive(this);
      return count;
    }

    public unsafe void SaveTo(Stream stream) {
      byte[] bytes = NativeMethods.DescriptorBytes(this.m_pNative);
      stream.Write(BitConverter.GetBytes(bytes.Length), 0, sizeof(int));
      stream.Write(bytes, 0, bytes.Length);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the descriptor written at the stream's position; the bytes it took in usedBytes. False when the stream
    /// holds no whole descriptor there.
    /// </summary>
    public unsafe bool LoadFrom(Stream stream, ref int usedBytes) {
      byte[] count = new byte[sizeof(int)];
      if (stream.Read(count, 0, count.Length) != count.Length)
        return false;
      byte[] bytes = new byte[BitConverter.ToInt32(count, 0)];
      if (stream.Read(bytes, 0, bytes.Length) != bytes.Length)
        return false;
      NativeMethods.DescriptorRead(this.m_pNative, bytes);
      usedBytes = count.Length + bytes.Length;
      GC.KeepAlive(this);
      return true;
    }
  }

  /// <summary>
  /// The other half of ASModelProxy, as part 018 calls it: objects added to the current drawing from descriptors, and
  /// the objects the dictionary finds for descriptors updated from them.
  /// </summary>
  public partial class ASModelProxy
  {
    public unsafe void AddNewObjects(List<FilerObjectSaveDescriptor> descriptors) {
      NativeMethods.ProxyAddNewObjects(this.m_pNative, descriptors.Select(d => (IntPtr)d.Native).ToList());
      GC.KeepAlive(this);
    }

    public unsafe void UpdateObjects(List<FilerObjectSaveDescriptor> descriptors) {
      NativeMethods.ProxyUpdateObjects(this.m_pNative, descriptors.Select(d => (IntPtr)d.Native).ToList());
      GC.KeepAlive(this);
    }
  }
}

namespace Autodesk.AdvanceSteel.DocumentManagement
{
  using Autodesk.AdvanceSteel.ExternalDb;

  /// <summary>
  /// The other half of OpenDatabase, as part 018 calls it: the dictionary of its objects' unique ids, and the id of an
  /// object by its handle under the name 018 uses (getFilerObjectIdFromHandle).
  /// </summary>
  public partial class OpenDatabase
  {
    public Autodesk.AdvanceSteel.CADLink.Database.ObjectId getObjectIdFromHandle(string handle) {
      return getFilerObjectIdFromHandle(handle);
    }

    public unsafe UidDictionary getUidDictionary() {
      UidDictionary dict = m_pDb != null ? new UidDictionary(NativeMethods.GetUidDictionary(m_pDb)) : null;
      System.GC.KeepAlive(this);
      return dict;
    }
  }
}
