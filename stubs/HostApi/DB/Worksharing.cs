// Stand-in for the host API: worksharing, linked models and sub-elements. A document is workshared when its model
// file says so ("Workshared": true); an element of a workshared document is checked out by the user its
// "CheckedOutBy" property names (none: not owned); every element of a document that is not workshared is the
// current user's. A link instance ("LinkPath": the linked model file, relative to the document's folder) opens its
// model once, as a linked, read-only document. A sub-element is a part of an element that has an id of its own
// within it; the document keeps those asked for until the host's steel manager drops them.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Revit.DB
{
    public enum CheckoutStatus { OwnedByCurrentUser, OwnedByOtherUser, NotOwned }

    public static class WorksharingUtils
    {
        public static CheckoutStatus GetCheckoutStatus(Document document, ElementId elementId)
        {
            if (!document.IsWorkshared) return CheckoutStatus.OwnedByCurrentUser;
            Element element = document.GetElement(elementId);
            if (element == null || !element.Properties.TryGetValue("CheckedOutBy", out var user) || string.IsNullOrEmpty(user as string))
                return CheckoutStatus.NotOwned;
            return (string)user == Environment.UserName ? CheckoutStatus.OwnedByCurrentUser : CheckoutStatus.OwnedByOtherUser;
        }
    }

    public class RevitLinkInstance : Instance
    {
        private Document linkDocument;

        /// <summary>The linked model, null when its file is missing (the link is unloaded).</summary>
        public Document GetLinkDocument()
        {
            if (linkDocument == null && Properties.TryGetValue("LinkPath", out var path) && path != null)
            {
                string file = Path.Combine(Path.GetDirectoryName(Document.PathName) ?? "", path.ToString());
                if (File.Exists(file))
                {
                    linkDocument = Document.Open(file);
                    linkDocument.IsLinked = true;
                }
            }
            return linkDocument;
        }
    }

    public class Subelement
    {
        internal Subelement(Element element) { Element = element; }

        public Element Element { get; }
    }

    public partial class Document
    {
        /// <summary>The sub-elements asked for, by element id and sub-element id.</summary>
        internal readonly Dictionary<int, Dictionary<int, Subelement>> Subelements = new Dictionary<int, Dictionary<int, Subelement>>();

        public bool IsWorkshared { get; private set; }

        public bool IsLinked { get; internal set; }

        /// <summary>A linked document cannot be changed.</summary>
        public bool IsReadOnly => IsLinked;

        /// <summary>The stand-in's documents are files on this machine.</summary>
        public bool IsModelInCloud => false;

        public Subelement GetSubelement(ElementId elementId, int subelementId)
        {
            Element element = GetElement(elementId);
            if (element == null || subelementId < 0) return null;
            if (!Subelements.TryGetValue(elementId.IntegerValue, out var parts)) Subelements[elementId.IntegerValue] = parts = new Dictionary<int, Subelement>();
            if (!parts.TryGetValue(subelementId, out var sub)) parts[subelementId] = sub = new Subelement(element);
            return sub;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (ElementId id in elementIds) deleted.AddRange(Delete(id));
            return deleted;
        }
    }
}
