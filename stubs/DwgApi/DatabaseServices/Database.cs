// Stand-in for the DWG host API's database, its object ids and the drawing traits kept as database values
// (line weight, transparency, plot style). A database is a drawing of the steel stand-in's native object core
// (stubs/NativeObjects): the working database is the current document's drawing, and saving one writes its objects
// to the file as the core does.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database : IDisposable
    {
        internal Database(CoreDatabase core)
        {
            Core = core;
        }

        internal CoreDatabase Core { get; private set; }

        /// <summary>A new database holding copies of this one's objects (under new handles).</summary>
        public Database Wblock()
        {
            CoreDatabase copy = new CoreDatabase();
            foreach (CoreObject obj in Core.Objects)
            {
                if (!obj.Erased)
                {
                    copy.Add(obj.Type).Values = new Dictionary<string, object>(obj.Values);
                }
            }
            return new Database(copy);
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

        /// <summary>True when the id names an object that a drawing holds and that is not erased.</summary>
        public bool IsValid
        {
            get
            {
                CoreObject obj;
                return NativeCore.Objects.TryGetValue((long)m_oldId, out obj) && !obj.Erased;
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
