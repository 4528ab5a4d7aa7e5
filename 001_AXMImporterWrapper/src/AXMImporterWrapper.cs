/*
 * Declares the import result codes and the callback signatures for walking a history. Every
 * delegate takes a history id first, and some return a bool.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace AXMImporterWrapper
{
    public enum AXMImportResult
    {
        Success,
        Failure,
        FileIsNewer
    }

    public delegate void HistoryVisitDelegate(ulong history);

    public delegate void HistoryDidVisitDelegate(ulong history, ulong groupHistory, 
        List<InstanceDataForCreateInstance> instancesData);
    public delegate bool OwnedEdgesVisitDelegate(ulong history, ArrayList ownedEdgeIds);
    public delegate void EdgesVisitDelegate(ulong history, ArrayList nonOwnedEdgeIds);
    /// <summary>
    /// Has the same parameters as WSMGeometryVisitor.VisitingGeometries and
    /// VisitingGeometriesForEA.
    /// </summary>
    public delegate bool GeometriesVisitDelegate(ulong originalHistory, List<KeyValuePair<ulong, ulong>> excludeIds, 
        string axmFilePath, string atfxmlFilePath);
    /// <summary>
    /// Has the same parameters as WSMLayerVisitor.VisitingLayers.
    /// </summary>
    public delegate void LayersVisitDelegate(ulong history, ArrayList noLayerObjectIds, KeyValuePair<string, bool> layerInfo);
    /// <summary>
    /// Has the same parameters as WSMLevelsVisitor.VisitingLevels.
    /// </summary>
    public delegate bool LevelsVisitDelegate(ulong history, ArrayList levels);
}
