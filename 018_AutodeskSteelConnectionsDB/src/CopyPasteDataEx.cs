using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The clipboard data of one cut (CopyPasteManagerEx keeps one a cut id): the drawing the copied steel objects were
  /// exported to, the copied elements' steel handles and materials, the pasted elements and materials by their
  /// originals, the unique ids the pasted steel objects took over from the copied ones, and the paste helper that is
  /// set while the host replaces the pasted elements' dummy parents.
  /// </summary>
  internal class CopyPasteDataEx
  {
    private readonly Dictionary<ElementId, string> _origId2OrigHandle = new Dictionary<ElementId, string>();
    private readonly Dictionary<ElementId, string> _origMatId2OrigUniqueId = new Dictionary<ElementId, string>();
    private readonly Dictionary<ElementId, ElementId> _pastedElements = new Dictionary<ElementId, ElementId>();
    private readonly Dictionary<ElementId, ElementId> _pastedMaterials = new Dictionary<ElementId, ElementId>();

    internal PasteDbUtl PasteUtil { get; set; }

    /// The drawing holding the copied steel objects and all they depend on (null when the export failed).
    internal Autodesk.AutoCAD.DatabaseServices.Database CopyDb { get; set; }

    /// The unique id each pasted steel object took, by the copied object's.
    internal IDictionary<Guid, Guid> CopyPasteUidsMap { get; } = new Dictionary<Guid, Guid>();

    /// Records the steel handle of each copied element.
    internal void InitOrigId2OrigHandle(Document doc, IList<ElementId> ids)
    {
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      foreach (ElementId id in ids)
      {
        _origId2OrigHandle[id] = att.RevitLink.GetExtHandle(id);
      }
    }

    /// Records the unique id of each of the source document's materials.
    internal void InitOrigMatId2OrigUniqueId(Document doc, IList<ElementId> ids)
    {
      foreach (ElementId id in ids)
      {
        _origMatId2OrigUniqueId[id] = doc.GetElement(id).UniqueId;
      }
    }

    /// A pasted element counts when its original's steel object was copied.
    internal void RegisterPastedElement(ElementId origId, ElementId pastedId)
    {
      if (_origId2OrigHandle.ContainsKey(origId))
      {
        _pastedElements[origId] = pastedId;
      }
    }

    /// A pasted material counts when it is a copy of one of the source document's materials.
    internal void RegisterPastedMaterial(ElementId origId, ElementId pastedId)
    {
      if (_origMatId2OrigUniqueId.ContainsKey(origId))
      {
        _pastedMaterials[origId] = pastedId;
      }
    }

    /// Keeps the unique ids that the inserted steel objects took over from the copied ones.
    internal void InitCopyHandle2PasteHandle(IdMappingEventArgs args)
    {
      foreach (KeyValuePair<Guid, Guid> pair in args.UidMapping)
      {
        CopyPasteUidsMap[pair.Key] = pair.Value;
      }
    }

    /// <summary>
    /// Makes each pasted element stand for the pasted copy of its original's steel object (it came with the
    /// original's unique id); a connection handler's graphics stay its own.
    /// </summary>
    internal void RemapExtObjectIdForPastedElem(Document targetDoc)
    {
      foreach (ElementId pastedId in _pastedElements.Values)
      {
        Element pasted = targetDoc.GetElement(pastedId);
        SteelElementProperties props = SteelElementProperties.GetSteelElementProperties(pasted);
        Guid uid;
        if (null != props && CopyPasteUidsMap.TryGetValue(props.UniqueId, out uid))
        {
          SteelElementProperties.AddToElement(pasted, uid, !(pasted is StructuralConnectionHandler));
        }
      }
    }

    /// Ends the replacement of dummy parents: the next paste may start.
    internal void AfterReplaceDummyParents(Document doc)
    {
      PasteUtil = null;
    }

    /// The cut is destroyed: its drawing is released and what was recorded is forgotten.
    internal void OnRemoveCutting()
    {
      if (null != CopyDb)
      {
        CopyDb.Dispose();
        CopyDb = null;
      }
      _origId2OrigHandle.Clear();
      _origMatId2OrigUniqueId.Clear();
      _pastedElements.Clear();
      _pastedMaterials.Clear();
      CopyPasteUidsMap.Clear();
      PasteUtil = null;
    }
  }
}
