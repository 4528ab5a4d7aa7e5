// Stand-in for the host API: what the host's print flow hands the view/sheet set dialog. It works on the document's
// view/sheet sets (inside the caller's transaction) and keeps the set that printing uses and the views chosen for
// the session only.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class ViewSheetSetUIData
    {
        private readonly Document document;

        public ViewSheetSetUIData(Document document) { this.document = document; }

        /// <summary>The host's main window; the host stand-in has none.</summary>
        public IntPtr GetParentHwnd() { return IntPtr.Zero; }

        public ElementId GetDefaultViewSheetSetId() { return document.DefaultViewSheetSetId; }

        public void SetDefaultViewSheetSetId(ElementId id) { document.DefaultViewSheetSetId = id; }

        public IList<ElementId> GetInSessionViewIds() { return new List<ElementId>(document.InSessionViewIds); }

        public void SetInSessionViewIds(IList<ElementId> viewIds) { document.InSessionViewIds = new List<ElementId>(viewIds); }

        /// <summary>A new set of these views; InvalidElementId when the name is not valid or another set has it.</summary>
        public ElementId Create(string name, IList<ElementId> viewIds)
        {
            if (!IsFreeName(name, null)) return ElementId.InvalidElementId;
            var set = document.AddElement(new ViewSheetSet { Name = name });
            return Save(set.Id, viewIds) ? set.Id : ElementId.InvalidElementId;
        }

        public bool Rename(ElementId id, string name)
        {
            if (!(document.GetElement(id) is ViewSheetSet set) || !IsFreeName(name, set)) return false;
            set.Name = name;
            return true;
        }

        public bool Save(ElementId id, IList<ElementId> viewIds)
        {
            if (!(document.GetElement(id) is ViewSheetSet set)) return false;
            set.Properties["Views"] = string.Join(",", viewIds.Select(v => v.IntegerValue));
            return true;
        }

        public bool Delete(ElementId id)
        {
            if (!(document.GetElement(id) is ViewSheetSet)) return false;
            document.RemoveElement(id);
            return true;
        }

        /// <summary>A valid name that no other set of the document has (in any case).</summary>
        private bool IsFreeName(string name, ViewSheetSet renamed)
        {
            return NamingUtils.IsValidName(name) && !new FilteredElementCollector(document).OfClass(typeof(ViewSheetSet))
                .Any(s => s != renamed && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
