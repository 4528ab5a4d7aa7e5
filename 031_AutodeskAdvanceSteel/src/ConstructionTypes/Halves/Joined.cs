namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.CADLink.Database;

    /// <summary>
    /// The other half of AtomicElement, as part 018 calls it for bolt and weld patterns: the objects the element joins
    /// (those it is driven by), in the order they were given.
    /// </summary>
    public partial class AtomicElement
    {
        public unsafe IEnumerable<ObjectId> GetConnectedObjects()
        {
            List<ObjectId> ids = new List<ObjectId>();
            if (m_pFilerObject != null)
            {
                var drivers = NativeCore.Get<CoreObject>(m_pFilerObject).Get("Drivers", null) as List<long>;
                if (drivers != null)
                    ids = drivers.Select(IdOf).ToList();
            }
            GC.KeepAlive(this);
            return ids;
        }
    }
}
