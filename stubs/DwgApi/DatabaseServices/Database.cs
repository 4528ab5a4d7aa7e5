// Stand-in for the DWG host API's database, its object ids and the drawing traits kept as database values
// (line weight, transparency, plot style). A database is a drawing of the steel stand-in's native object core
// (stubs/NativeObjects): the working database is the current document's drawing, and saving one writes its objects
// to the file as the core does. An object id is its object's handle in the core. Its block table and model space
// record are objects of the drawing (kinds -2 and -3), made when the table is first asked for; transactions keep or put
// back the drawing's objects as the core's transactions do; cloning copies objects into another drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public unsafe class Database : IDisposable
    {
        internal Database(CoreDatabase core)
        {
            Core = core;
        }

        internal CoreDatabase Core { get; private set; }

        /// <summary>The core's kinds of the block table and its records (below the steel kinds).</summary>
        internal const int BlockTableType = -2, BlockTableRecordType = -3;

        public TransactionManager TransactionManager
        {
            get { return new TransactionManager(Core); }
        }

        /// <summary>The database's block table, made with its model space record when it has none.</summary>
        public ObjectId BlockTableId
        {
            get
            {
                CoreObject table = Core.Objects.Find(o => o.Type == BlockTableType && !o.Erased);
                if (table == null)
                {
                    table = Core.Add(BlockTableType);
                    Core.Add(BlockTableRecordType).Values["Name"] = BlockTableRecord.ModelSpace;
                }
                return new ObjectId((IntPtr)table.Handle);
            }
        }

        /// <summary>
        /// Copies the objects into the database of the owner (a block record), each clone recorded in the mapping
        /// with its original; a clone keeps the original's values and unique id, its relations to the other clones
        /// pointing at them.
        /// </summary>
        public void WblockCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation)
        {
            Dictionary<long, CoreObject> clones = CoreDescriptor.Copy(identifiers.Cast<ObjectId>().Select(i => i.Object), id.Object.Database, false);
            foreach (KeyValuePair<long, CoreObject> clone in clones)
            {
                mapping.Add(new IdPair(new ObjectId((IntPtr)clone.Key), new ObjectId((IntPtr)clone.Value.Handle)));
            }
        }

        /// <summary>A new database holding copies of this one's objects (under new handles).</summary>
        public Database Wblock()
        {
            CoreDatabase copy = new CoreDatabase();
            CoreDescriptor.Copy(Core.Objects, copy, false);
            return new Database(copy);
        }

        /// <summary>A new database holding copies of the objects (under new handles; the base point is the copy's
        /// origin, the objects keep their places).</summary>
        public Database Wblock(ObjectIdCollection identifiers, Point3d basePoint)
        {
            CoreDatabase copy = new CoreDatabase();
            CoreDescriptor.Copy(identifiers.Cast<ObjectId>().Select(id => id.Object), copy, false);
            return new Database(copy);
        }

        /// <summary>
        /// Copies the objects of the database into this one, each with a unique id of its own; the open databases of
        /// this drawing hear which unique id each copy took over. The transform is not applied: the objects keep their
        /// places (part 018 inserts with the identity).
        /// </summary>
        public void Insert(Matrix3d transform, Database dataBase, bool preserveSourceDatabase)
        {
            Dictionary<long, CoreObject> copies = CoreDescriptor.Copy(dataBase.Core.Objects, Core, true);
            Dictionary<Guid, Guid> uids = copies.ToDictionary(c => (Guid)NativeCore.Objects[c.Key].Get("UniqueId", Guid.Empty), c => (Guid)c.Value.Get("UniqueId", Guid.Empty));
            foreach (Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase watcher in Core.Watchers)
            {
                watcher.objectsInserted(new Autodesk.AdvanceSteel.CADLink.Database.Database((AcDbDatabase*)dataBase.Core.Block),
                    new Autodesk.AdvanceSteel.CADLink.Database.Database((AcDbDatabase*)Core.Block), uids);
            }
        }

        public void SaveAs(string fileName, DwgVersion version)
        {
            if (Core.Save(fileName) != 0)
            {
                throw new ArgumentException("cannot save the database as " + fileName);
            }
        }

        /// <summary>Releases the wrapper; the drawing stays where it is kept.</summary>
        public void Dispose()
        {
            Core = null;
        }
    }

    public enum DwgVersion
    {
        Current
    }

    public static class HostApplicationServices
    {
        /// <summary>The current document's drawing; setting it makes the database that drawing.</summary>
        public static Database WorkingDatabase
        {
            get { return new Database(CoreDocument.Current.Database); }
            set { CoreDocument.Current.Database = value.Core; }
        }
    }

    public struct ObjectId
    {
        private readonly IntPtr m_oldId;

        /// <summary>The id of an object by its old id (its handle in the native object core).</summary>
        public ObjectId(IntPtr oldId)
        {
            m_oldId = oldId;
        }

        public IntPtr OldIdPtr
        {
            get { return m_oldId; }
        }

        /// <summary>True when the id names an object that a drawing holds and that is not erased.</summary>
        public bool IsValid
        {
            get
            {
                CoreObject obj;
                return NativeCore.Objects.TryGetValue((long)m_oldId, out obj) && !obj.Erased;
            }
        }

        /// <summary>The database that holds the object; null for an id of no object.</summary>
        public Database Database
        {
            get
            {
                CoreObject obj;
                return NativeCore.Objects.TryGetValue((long)m_oldId, out obj) ? new Database(obj.Database) : null;
            }
        }

        internal CoreObject Object
        {
            get { return NativeCore.Objects[(long)m_oldId]; }
        }
    }

    public class ObjectIdCollection : System.Collections.IEnumerable
    {
        private readonly List<ObjectId> m_ids = new List<ObjectId>();

        public int Count
        {
            get { return m_ids.Count; }
        }

        public int Add(ObjectId id)
        {
            m_ids.Add(id);
            return m_ids.Count - 1;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_ids.GetEnumerator();
        }
    }

    /// <summary>An object and its clone.</summary>
    public struct IdPair
    {
        public IdPair(ObjectId key, ObjectId value)
        {
            Key = key;
            Value = value;
        }

        public ObjectId Key { get; }

        public ObjectId Value { get; }
    }

    /// <summary>The clones that a cloning made, by the ids of their originals.</summary>
    public class IdMapping
    {
        private readonly Dictionary<IntPtr, IdPair> m_pairs = new Dictionary<IntPtr, IdPair>();

        public bool Contains(ObjectId id)
        {
            return m_pairs.ContainsKey(id.OldIdPtr);
        }

        public IdPair this[ObjectId id]
        {
            get { return m_pairs[id.OldIdPtr]; }
        }

        internal void Add(IdPair pair)
        {
            m_pairs[pair.Key.OldIdPtr] = pair;
        }
    }

    public enum DuplicateRecordCloning
    {
        Replace
    }

    public enum OpenMode
    {
        ForRead
    }

    /// <summary>An object of a database opened in a transaction.</summary>
    public class DBObject
    {
        internal DBObject(CoreObject obj)
        {
            ObjectId = new ObjectId((IntPtr)obj.Handle);
        }

        public ObjectId ObjectId { get; }
    }

    /// <summary>The table of a database's block records, by name.</summary>
    public class BlockTable : DBObject
    {
        private readonly CoreObject m_table;

        internal BlockTable(CoreObject table)
            : base(table)
        {
            m_table = table;
        }

        /// <summary>The id of the record of the name (the model space is made with the table).</summary>
        public ObjectId this[string name]
        {
            get
            {
                CoreObject record = m_table.Database.Objects.Find(o => o.Type == Database.BlockTableRecordType && !o.Erased && Equals(o.Get("Name", null), name));
                if (record == null)
                {
                    throw new ArgumentException("no block table record " + name);
                }
                return new ObjectId((IntPtr)record.Handle);
            }
        }
    }

    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";

        internal BlockTableRecord(CoreObject record)
            : base(record)
        {
        }
    }

    public class TransactionManager
    {
        private readonly CoreDatabase m_database;

        internal TransactionManager(CoreDatabase database)
        {
            m_database = database;
        }

        public Transaction StartTransaction()
        {
            return new Transaction(m_database);
        }
    }

    /// <summary>
    /// Changes to a database that are kept when committed; disposed without a commit, the database's objects are put
    /// back as they were when it started.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly CoreTransaction m_transaction;

        internal Transaction(CoreDatabase database)
        {
            m_transaction = new CoreTransaction(database);
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            CoreObject obj = id.Object;
            if (obj.Type == Database.BlockTableType)
            {
                return new BlockTable(obj);
            }
            if (obj.Type == Database.BlockTableRecordType)
            {
                return new BlockTableRecord(obj);
            }
            return new DBObject(obj);
        }

        public void Commit()
        {
            m_transaction.Ended = true;
        }

        public void Dispose()
        {
            if (!m_transaction.Ended)
            {
                m_transaction.Abort();
            }
        }
    }

    public enum LineWeight
    {
        ByLayer
    }

    public struct Transparency
    {
    }

    public struct PlotStyleDescriptor
    {
    }
}
