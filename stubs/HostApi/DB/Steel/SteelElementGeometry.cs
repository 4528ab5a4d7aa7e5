// Stand-in for the host API: the host's temporary store of steel elements' geometry made while a steel task runs
// (per element: its graphics at the three detail levels with their transform, and the bytes of its geometry
// generation history), kept per document by the host's steel manager.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelElementTempGeometryContainer
    {
        private readonly Dictionary<Guid, SteelElementGeometryData> geometryData = new Dictionary<Guid, SteelElementGeometryData>();

        private readonly Dictionary<Guid, SteelElementGeometryHistoryData> historyData = new Dictionary<Guid, SteelElementGeometryHistoryData>();

        public void Reset()
        {
            geometryData.Clear();
            historyData.Clear();
        }

        public SteelElementGeometryData AddGeometryData(Guid uniqueId)
        {
            return geometryData[uniqueId] = new SteelElementGeometryData();
        }

        public SteelElementGeometryHistoryData AddGeometryHistoryData(Guid uniqueId)
        {
            return historyData[uniqueId] = new SteelElementGeometryHistoryData(uniqueId);
        }
    }

    public class SteelElementGeometryData
    {
        private IList<GeometryObject> fine, medium, coarse;
        private Transform transform;

        public void SetGraphics(IList<GeometryObject> fine, IList<GeometryObject> medium, IList<GeometryObject> coarse, Transform transform)
        {
            this.fine = fine;
            this.medium = medium;
            this.coarse = coarse;
            this.transform = transform;
        }
    }

    public class SteelElementGeometryHistoryData
    {
        private readonly Guid uniqueId;
        private byte[] history = new byte[0];

        internal SteelElementGeometryHistoryData(Guid uniqueId) { this.uniqueId = uniqueId; }

        public Guid GetGuid() { return uniqueId; }

        public int GetGeometryGenerationHistorySize() { return history.Length; }

        /// <summary>Copies the history into the buffer (of GetGeometryGenerationHistorySize() bytes).</summary>
        public void GetGeometryGenerationHistory(IntPtr buffer) { Marshal.Copy(history, 0, buffer, history.Length); }

        public void SetGeometryGenerationHistory(IntPtr buffer, int size)
        {
            history = new byte[size];
            Marshal.Copy(buffer, history, 0, size);
        }
    }
}
