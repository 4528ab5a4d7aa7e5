namespace Autodesk.AdvanceSteel.Connection
{
    using System;
    using System.Collections.Generic;
    using Autodesk.AdvanceSteel.ConstructionTypes;

    /// <summary>
    /// The other half of Connection: its means (the bolt or weld patterns that make it).
    /// </summary>
    public partial class Connection
    {
        public unsafe int getNumberOfMeans()
        {
            int count = m_pFilerObject != null ? ((List<long>)NativeMethods.GetObjectValue(m_pFilerObject, "Means", new List<long>())).Count : 0;
            GC.KeepAlive(this);
            return count;
        }

        /// <summary>
        /// The means at the index; null out of range.
        /// </summary>
        public unsafe AtomicElement getMeans(int index)
        {
            AtomicElement means = null;
            if (m_pFilerObject != null)
            {
                var handles = (List<long>)NativeMethods.GetObjectValue(m_pFilerObject, "Means", new List<long>());
                if (index >= 0 && index < handles.Count)
                    means = GetFilerObject(NativeMethods.OpenObject(handles[index])) as AtomicElement;
            }
            GC.KeepAlive(this);
            return means;
        }
    }
}
