/*
 * Exposes database change notifications to managed code. Three EventArgs classes carry the
 * payloads: a database with one object, a source and destination database with a Guid-to-Guid map,
 * or a database with an old and a new object. OpenDatabase holds a native database pointer;
 * subscribing to any of its five public events first registers the instance once with the native
 * watcher manager, then stores the handler in a private synchronized delegate field. Internal
 * methods such as objectAppended build the matching args and invoke that delegate with the
 * OpenDatabase as sender, doing nothing when no handler is attached.
 */
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.DocumentManagement {
  /// <summary>
  /// Mutable payload for append, erase and modify notifications; a handler can reassign Db or Obj,
  /// and later handlers see the change because every handler of one raise receives the same
  /// instance.
  /// </summary>
  public class DatabaseEventArgs : System.EventArgs {
    private Autodesk.AdvanceSteel.CADLink.Database.Database _db;
    private Autodesk.AdvanceSteel.CADAccess.FilerObject _obj;
    public DatabaseEventArgs(Autodesk.AdvanceSteel.CADLink.Database.Database db, Autodesk.AdvanceSteel.CADAccess.FilerObject obj) {
      this._db = null;
      this._obj = null;
      this._db = db;
      this._obj = obj;
    }
    public Autodesk.AdvanceSteel.CADLink.Database.Database Db {
      get {
        return this._db;
      }
      set {
        this._db = value;
      }
    }
    public Autodesk.AdvanceSteel.CADAccess.FilerObject Obj {
      get {
        return this._obj;
      }
      set {
        this._obj = value;
      }
    }
  }

  /// <summary>
  /// Read-only payload for insert notifications; UidMapping returns the dictionary reference passed
  /// to the constructor, so a handler that edits it edits the caller's map.
  /// </summary>
  public class IdMappingEventArgs : System.EventArgs {
    private Autodesk.AdvanceSteel.CADLink.Database.Database _dbSource;
    private Autodesk.AdvanceSteel.CADLink.Database.Database _dbDest;
    private System.Collections.Generic.Dictionary<System.Guid, System.Guid> _uidMap;
    public IdMappingEventArgs(Autodesk.AdvanceSteel.CADLink.Database.Database dbSource, Autodesk.AdvanceSteel.CADLink.Database.Database dbDest, System.Collections.Generic.Dictionary<System.Guid, System.Guid> uidMap) {
      this._dbSource = null;
      this._dbDest = null;
      this._uidMap = null;
      this._dbSource = dbSource;
      this._dbDest = dbDest;
      this._uidMap = uidMap;
    }
    public Autodesk.AdvanceSteel.CADLink.Database.Database DbSource {
      get {
        return this._dbSource;
      }
    }
    public Autodesk.AdvanceSteel.CADLink.Database.Database DbDest {
      get {
        return this._dbDest;
      }
    }
    public System.Collections.Generic.Dictionary<System.Guid, System.Guid> UidMapping {
      get {
        return this._uidMap;
      }
    }
  }

  /// <summary>
  /// Payload for transfer notifications, pairing ObjOld with ObjNew for one database; all three
  /// properties can be reassigned by handlers.
  /// </summary>
  public class ObjectsTransferredEventArgs : System.EventArgs {
    private Autodesk.AdvanceSteel.CADLink.Database.Database _db;
    private Autodesk.AdvanceSteel.CADAccess.FilerObject _objOld;
    private Autodesk.AdvanceSteel.CADAccess.FilerObject _objNew;
    public ObjectsTransferredEventArgs(Autodesk.AdvanceSteel.CADLink.Database.Database db, Autodesk.AdvanceSteel.CADAccess.FilerObject objOld, Autodesk.AdvanceSteel.CADAccess.FilerObject objNew) {
      this._db = null;
      this._objOld = null;
      this._objNew = null;
      this._db = db;
      this._objOld = objOld;
      this._objNew = objNew;
    }
    public Autodesk.AdvanceSteel.CADLink.Database.Database Db {
      get {
        return this._db;
      }
      set {
        this._db = value;
      }
    }
    public Autodesk.AdvanceSteel.CADAccess.FilerObject ObjOld {
      get {
        return this._objOld;
      }
      set {
        this._objOld = value;
      }
    }
    public Autodesk.AdvanceSteel.CADAccess.FilerObject ObjNew {
      get {
        return this._objNew;
      }
      set {
        this._objNew = value;
      }
    }
  }

  public partial class OpenDatabase : System.IDisposable {
    /// <summary>
    /// Backing delegates for the five Impl events; the raise methods read these fields directly,
    /// and each is null while no handler is attached.
    /// </summary>
    private OpenDatabase.DatabaseEventHandler ObjectAppendedImplEvent;
    private OpenDatabase.DatabaseEventHandler ObjectErasedImplEvent;
    private OpenDatabase.DatabaseEventHandler ObjectModifiedImplEvent;
    private OpenDatabase.IdMappingEventHandler ObjectsInsertedImplEvent;
    private OpenDatabase.ObjectsTransferredEventHandler ObjectsTransferredImplEvent;
    /// <summary>
    /// Guards AddWatcher, so later subscriptions do not register this instance with the watcher
    /// manager again.
    /// </summary>
    private bool m_bAddedWatcher;
    private unsafe ASObjectsAPI.OpenDatabase* m_pDb;
    /// <summary>
    /// Stays IntPtr.Zero unless the pointer constructor finds both a database and a proxy; nothing
    /// outside the constructors writes it.
    /// </summary>
    private System.IntPtr m_internalPtr;

    /// <summary>
    /// The proxy is looked up only for a non-null pointer and the internal pointer read only for a
    /// non-null proxy, so either null leaves Internal at zero; KeepAlive keeps this wrapper
    /// reachable until the native calls finish.
    /// </summary>
    internal unsafe OpenDatabase(ASObjectsAPI.OpenDatabase* pNative) {
      this.m_pDb = pNative;
      this.m_bAddedWatcher = false;
      this.m_internalPtr = new System.IntPtr(0);
      if (pNative != null) {
        AstDatabaseProxy* intPtr = NativeMethods.GetDatabaseProxy(pNative);
        if (intPtr != null)
          this.m_internalPtr = new System.IntPtr((void*) NativeMethods.GetDatabaseInternal(intPtr));
      }
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Starts with no native database; the Native setter can attach one later, but Internal then
    /// stays zero because only the other constructor computes it.
    /// </summary>
    public unsafe OpenDatabase() {
      this.m_pDb = null;
      this.m_internalPtr = new System.IntPtr(0);
      this.m_bAddedWatcher = false;
    }

    private void Destroy() {
      this.FinalizeNative();
    }

    public unsafe ASObjectsAPI.OpenDatabase* Native {
      get {
        return this.m_pDb;
      }
      // Assigns the pointer without touching Internal or the watcher flag.
      set { this.m_pDb = value; }
    }

    public System.IntPtr Internal {
      get {
        return this.m_internalPtr;
      }
    }

    /// <summary>
    /// Registration happens on add, before the handler is stored; remove only detaches the handler
    /// and leaves the instance registered with the watcher manager even after the last handler
    /// goes.
    /// </summary>
    public event OpenDatabase.DatabaseEventHandler ObjectAppended {
      add {
        this.AddWatcher();
        this.ObjectAppendedImpl += value;
      }
      remove {
        this.ObjectAppendedImpl -= value;
      }
    }

    public event OpenDatabase.DatabaseEventHandler ObjectErased {
      add {
        this.AddWatcher();
        this.ObjectErasedImpl += value;
      }
      remove {
        this.ObjectErasedImpl -= value;
      }
    }

    public event OpenDatabase.DatabaseEventHandler ObjectModified {
      add {
        this.AddWatcher();
        this.ObjectModifiedImpl += value;
      }
      remove {
        this.ObjectModifiedImpl -= value;
      }
    }

    /// <summary>
    /// Uses IdMappingEventHandler, so handlers receive the source and destination databases and the
    /// uid map rather than a single object.
    /// </summary>
    public event OpenDatabase.IdMappingEventHandler ObjectsInserted {
      add {
        this.AddWatcher();
        this.ObjectsInsertedImpl += value;
      }
      remove {
        this.ObjectsInsertedImpl -= value;
      }
    }

    /// <summary>
    /// Raised by objectTransferred; handlers get ObjectsTransferredEventArgs carrying the old and
    /// new objects.
    /// </summary>
    public event OpenDatabase.ObjectsTransferredEventHandler ObjectsTransferred {
      add {
        this.AddWatcher();
        this.ObjectsTransferredImpl += value;
      }
      remove {
        this.ObjectsTransferredImpl -= value;
      }
    }

    /// <summary>
    /// The delegate field is copied to a local before the null check, so a handler removed on
    /// another thread between check and call cannot leave a null to invoke; the args object is
    /// built even when nobody listens.
    /// </summary>
    internal void objectAppended(Autodesk.AdvanceSteel.CADLink.Database.Database db, Autodesk.AdvanceSteel.CADAccess.FilerObject fo) {
      DatabaseEventArgs e = new DatabaseEventArgs(db, fo);
      OpenDatabase.DatabaseEventHandler appendedImplEvent = this.ObjectAppendedImplEvent;
      if (appendedImplEvent == null)
        return;
      appendedImplEvent(this, e);
    }

    internal void objectErased(Autodesk.AdvanceSteel.CADLink.Database.Database db, Autodesk.AdvanceSteel.CADAccess.FilerObject fo) {
      DatabaseEventArgs e = new DatabaseEventArgs(db, fo);
      OpenDatabase.DatabaseEventHandler erasedImplEvent = this.ObjectErasedImplEvent;
      if (erasedImplEvent == null)
        return;
      erasedImplEvent(this, e);
    }

    internal void objectModified(Autodesk.AdvanceSteel.CADLink.Database.Database db, Autodesk.AdvanceSteel.CADAccess.FilerObject fo) {
      DatabaseEventArgs e = new DatabaseEventArgs(db, fo);
      OpenDatabase.DatabaseEventHandler modifiedImplEvent = this.ObjectModifiedImplEvent;
      if (modifiedImplEvent == null)
        return;
      modifiedImplEvent(this, e);
    }

    /// <summary>
    /// Passes uidMap through unchanged, so handlers see the same dictionary instance the caller
    /// supplied.
    /// </summary>
    internal void objectsInserted(Autodesk.AdvanceSteel.CADLink.Database.Database dbSource, Autodesk.AdvanceSteel.CADLink.Database.Database dbDest, System.Collections.Generic.Dictionary<System.Guid, System.Guid> uidMap) {
      IdMappingEventArgs e = new IdMappingEventArgs(dbSource, dbDest, uidMap);
      OpenDatabase.IdMappingEventHandler insertedImplEvent = this.ObjectsInsertedImplEvent;
      if (insertedImplEvent == null)
        return;
      insertedImplEvent(this, e);
    }

    /// <summary>
    /// Raises ObjectsTransferred with one old and new object per call; the sender is this
    /// OpenDatabase, not db.
    /// </summary>
    internal void objectTransferred(Autodesk.AdvanceSteel.CADLink.Database.Database db, Autodesk.AdvanceSteel.CADAccess.FilerObject foOld, Autodesk.AdvanceSteel.CADAccess.FilerObject foNew) {
      ObjectsTransferredEventArgs e = new ObjectsTransferredEventArgs(db, foOld, foNew);
      OpenDatabase.ObjectsTransferredEventHandler transferredImplEvent = this.ObjectsTransferredImplEvent;
      if (transferredImplEvent == null)
        return;
      transferredImplEvent(this, e);
    }

    /// <summary>
    /// Explicit accessors marked Synchronized lock on this instance, so concurrent subscriptions
    /// cannot lose each other's Combine result; Combine with a null field simply returns the new
    /// handler, and removing the last handler sets the field back to null.
    /// </summary>
    private event OpenDatabase.DatabaseEventHandler ObjectAppendedImpl {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add {
        this.ObjectAppendedImplEvent = (OpenDatabase.DatabaseEventHandler) System.Delegate.Combine(this.ObjectAppendedImplEvent, value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove {
        // Delegate.Remove drops only the last matching occurrence, so a handler added twice must
        // be removed twice before it stops being called.
        this.ObjectAppendedImplEvent = (OpenDatabase.DatabaseEventHandler) System.Delegate.Remove(this.ObjectAppendedImplEvent, value);
      }
    }

    private event OpenDatabase.DatabaseEventHandler ObjectErasedImpl {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add {
        this.ObjectErasedImplEvent = (OpenDatabase.DatabaseEventHandler) System.Delegate.Combine(this.ObjectErasedImplEvent, value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove {
        this.ObjectErasedImplEvent = (OpenDatabase.DatabaseEventHandler) System.Delegate.Remove(this.ObjectErasedImplEvent, value);
      }
    }

    private event OpenDatabase.DatabaseEventHandler ObjectModifiedImpl {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add {
        this.ObjectModifiedImplEvent = (OpenDatabase.DatabaseEventHandler) System.Delegate.Combine(this.ObjectModifiedImplEvent, value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove {
        this.ObjectModifiedImplEvent = (OpenDatabase.DatabaseEventHandler) System.Delegate.Remove(this.ObjectModifiedImplEvent, value);
      }
    }

    private event OpenDatabase.IdMappingEventHandler ObjectsInsertedImpl {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add {
        this.ObjectsInsertedImplEvent = (OpenDatabase.IdMappingEventHandler) System.Delegate.Combine(this.ObjectsInsertedImplEvent, value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove {
        this.ObjectsInsertedImplEvent = (OpenDatabase.IdMappingEventHandler) System.Delegate.Remove(this.ObjectsInsertedImplEvent, value);
      }
    }

    private event OpenDatabase.ObjectsTransferredEventHandler ObjectsTransferredImpl {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add {
        this.ObjectsTransferredImplEvent = (OpenDatabase.ObjectsTransferredEventHandler) System.Delegate.Combine(this.ObjectsTransferredImplEvent, value);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove {
        this.ObjectsTransferredImplEvent = (OpenDatabase.ObjectsTransferredEventHandler) System.Delegate.Remove(this.ObjectsTransferredImplEvent, value);
      }
    }

    /// <summary>
    /// The flag is set only after AddDatabaseWatcher returns, so if registration throws, the next
    /// subscription tries again; KeepAlive keeps this reachable while the manager receives it.
    /// </summary>
    private unsafe void AddWatcher() {
      if (!this.m_bAddedWatcher) {
        NativeMethods.AddDatabaseWatcher(NativeMethods.GetDatabaseWatcherManager(), this);
        this.m_bAddedWatcher = true;
      }
      System.GC.KeepAlive(this);
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      // Both branches end in FinalizeNative, since Destroy only forwards to it.
      if (disposing) {
        this.Destroy();
      } else {
        this.FinalizeNative();
      }
    }

    public void Dispose() {
      // SuppressFinalize follows the native cleanup, so finalization no longer runs for this
      // instance after explicit disposal.
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Handlers receive the raising OpenDatabase as source, not the Database carried in the args.
    /// </summary>
    public delegate void DatabaseEventHandler(object source, DatabaseEventArgs args);

    public delegate void IdMappingEventHandler(object source, IdMappingEventArgs args);

    public delegate void ObjectsTransferredEventHandler(object source, ObjectsTransferredEventArgs args);
  }
}
