namespace Autodesk.AdvanceSteel.CADAccess
{
    using System;
    using System.Globalization;

    /// <summary>
    /// The other half of FilerObject, as part 018 calls it: the object's handle (hexadecimal, as the drawing's
    /// handles are written), its unique id (made when first asked for and kept with the object), opening an object by
    /// its handle, and erasing it from its drawing.
    /// </summary>
    public partial class FilerObject
    {
        private bool m_bSkipEraseEnvironment;

        public unsafe string Handle
        {
            get
            {
                string handle = m_pFilerObject != null ? NativeMethods.GetObjectHandle(m_pFilerObject).ToString("X") : "";
                GC.KeepAlive(this);
                return handle;
            }
        }

        public unsafe Guid GetUniqueId()
        {
            if (m_pFilerObject == null)
                return Guid.Empty;
            Guid uid = (Guid)NativeMethods.GetObjectValue(m_pFilerObject, "UniqueId", Guid.Empty);
            if (uid == Guid.Empty)
            {
                uid = Guid.NewGuid();
                NativeMethods.SetObjectValue(m_pFilerObject, "UniqueId", uid);
            }
            GC.KeepAlive(this);
            return uid;
        }

        /// <summary>
        /// The object with the handle (hexadecimal) in any open drawing; null when there is none or it is erased.
        /// </summary>
        public static unsafe FilerObject GetFilerObjectByHandle(string handle)
        {
            long value;
            if (!long.TryParse(handle, NumberStyles.HexNumber, null, out value))
                return null;
            return GetFilerObject(NativeMethods.OpenObject(value));
        }

        /// <summary>
        /// Whether erasing the object leaves the objects around it (its environment) alone.
        /// </summary>
        public bool SkipEraseEnvironment
        {
            get { return m_bSkipEraseEnvironment; }
            set { m_bSkipEraseEnvironment = value; }
        }

        /// <summary>
        /// Erases the object from its drawing; the drawing's open databases hear of it.
        /// </summary>
        public unsafe void DelFromDb()
        {
            if (m_pFilerObject != null)
                NativeMethods.EraseObject(m_pFilerObject, this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.AdvanceSteel.CADAccess
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The other half of FilerObject, as part 018's copy/paste calls it: the drawing entity that represents it (each
    /// steel object is its own entity here).
    /// </summary>
    public partial class FilerObject
    {
        public Autodesk.AdvanceSteel.CADLink.Database.ObjectId GetReprId()
        {
            return GetObjectId();
        }
    }

    /// <summary>
    /// The other half of CloneController, as part 018's copy/paste calls it: the objects that go with the given ones
    /// when they are copied (what depends on them, and on that in turn, with them).
    /// </summary>
    public partial class CloneController
    {
        public static unsafe IEnumerable<FilerObject> GetRelatedObjects(List<FilerObject> objects)
        {
            return NativeMethods.RelatedObjects(objects.Select(o => NativeMethods.GetObjectHandle(o.GetFilerObject())))
                .Select(h => FilerObject.GetFilerObject(NativeMethods.OpenObject(h))).ToList();
        }
    }
}
