// Stand-in for the host API: the host's own side of the steel model attached to a document (its steel manager, the
// start and stop of its DWG library host, which has nothing to do here). The stand-in host runs in one process: it is
// the primary process and has no worker process, so a task it is asked to run is left to the add-in's own run that
// follows, and it keeps no undo history. It keeps a temporary geometry container per document and writes a journal
// line for each delayed task that ran.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelModelManager
    {
        private static readonly SteelModelManager instance = new SteelModelManager();

        private readonly Dictionary<Document, SteelElementTempGeometryContainer> containers = new Dictionary<Document, SteelElementTempGeometryContainer>();

        public static SteelModelManager GetInstance() { return instance; }

        /// <summary>True: the stand-in host is a single process, the primary one.</summary>
        public bool IsPrimaryProcess() { return true; }

        /// <summary>The worker process would run the task; there is none here, so the add-in runs it itself next.</summary>
        public void ExecuteTask(Document doc, Guid taskId) { }

        public void DelayedTaskExecuted(Document doc, int attemptsToCommit, string methodLog)
        {
            doc.Application.WriteJournalComment("Steel delayed task executed (" + attemptsToCommit + " attempts to commit) " + methodLog, true);
        }

        /// <summary>The host's undo item for a steel change: the stand-in host keeps no undo history.</summary>
        public void CreateSteelElementsUndoItem(Document doc, Guid undoItemId) { }

        public SteelElementTempGeometryContainer GetSteelElementTempGeometryContainer(Document doc)
        {
            if (!containers.TryGetValue(doc, out var container)) containers[doc] = container = new SteelElementTempGeometryContainer();
            return container;
        }

        /// <summary>Whether the document holds data that a steel task left behind (elements of class SteelTaskSecondaryData).</summary>
        public bool IsAnySteelTaskSecondaryData(Document doc)
        {
            return doc.Elements.Any(e => e.ClassName == "SteelTaskSecondaryData");
        }

        /// <summary>Drops the document's cached sub-elements of the steel elements named (of all when none is named).</summary>
        public void ClearSubElementsCacheForExternalEntities(Document doc, IList<Guid> uniqueIds)
        {
            foreach (var id in doc.Subelements.Keys.ToList())
            {
                var properties = SteelElementProperties.GetSteelElementProperties(doc.GetElement(new ElementId(id)));
                if (uniqueIds.Count == 0 || (properties != null && uniqueIds.Contains(properties.UniqueId))) doc.Subelements.Remove(id);
            }
        }

        /// <summary>Marks the steel elements named (all of the document's when both sets are empty) for new graphics.</summary>
        public void RequestGraphicalUpdateForSteelElements(Document doc, ISet<ElementId> elementIds, ISet<ElementId> otherElementIds)
        {
            bool all = elementIds.Count == 0 && otherElementIds.Count == 0;
            foreach (Element element in doc.Elements.ToList())
            {
                if (all || elementIds.Contains(element.Id) || otherElementIds.Contains(element.Id))
                    SteelElementProperties.GetSteelElementProperties(element)?.SetChanged(Structure.SteelElementRegenChangeType.GraphicsUpdate);
            }
        }
    }

    /// <summary>The host's side of the DWG library, started and stopped with the steel engine: the stand-in host has
    /// no DWG library of its own (the DWG stand-in needs no start), so there is nothing to start or stop.</summary>
    public static class ExtRevitDwgHost
    {
        public static void StartExtRealDwg() { }

        public static void StopExtRealDWG() { }
    }
}
