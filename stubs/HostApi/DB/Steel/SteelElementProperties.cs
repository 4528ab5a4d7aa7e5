// Stand-in for the host API: the steel properties of a host element (the unique id of the steel object it stands
// for), kept in the element's properties so that they are saved with the model ("SteelElementUid", "SteelGraphics",
// "SteelRegenChange"); the host's helpers that find elements, references, materials and categories by them; the
// creation of connection handlers and of proxy elements for steel objects.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelElementProperties
    {
        private readonly Element element;

        private SteelElementProperties(Element element) { this.element = element; }

        /// <summary>The unique id of the steel object the element stands for.</summary>
        public Guid UniqueId => Guid.Parse((string)element.Properties["SteelElementUid"]);

        /// <summary>Makes the element stand for the steel object; hasSteelGraphics: its graphics come from the steel object.</summary>
        public static bool AddToElement(Element element, Guid uniqueId, bool hasSteelGraphics)
        {
            element.Properties["SteelElementUid"] = uniqueId.ToString();
            element.Properties["SteelGraphics"] = hasSteelGraphics;
            return true;
        }

        /// <summary>The steel properties of the element, null when it stands for no steel object.</summary>
        public static SteelElementProperties GetSteelElementProperties(Element element)
        {
            return element != null && element.Properties.ContainsKey("SteelElementUid") ? new SteelElementProperties(element) : null;
        }

        public static ElementId GetRevitId(Document doc, Guid uniqueId)
        {
            return Find(doc, uniqueId)?.Id ?? ElementId.InvalidElementId;
        }

        public static Reference GetReference(Document doc, Guid uniqueId)
        {
            Element element = Find(doc, uniqueId);
            return element == null ? null : new Reference(element.Id);
        }

        /// <summary>The document's material of that name.</summary>
        public static ElementId GetRevitMaterialId(Document doc, string materialName)
        {
            return doc.Elements.OfType<Material>().FirstOrDefault(m => m.Name == materialName)?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>The document's materials, that steel objects can take.</summary>
        public static IList<ElementId> GetAllRevitMaterialsIds(Document doc)
        {
            return doc.Elements.OfType<Material>().Select(m => m.Id).ToList();
        }

        /// <summary>The steel material a document's material stands for: its name.</summary>
        public static string GetExternalMaterial(Document doc, ElementId materialId)
        {
            return (doc.GetElement(materialId) as Material)?.Name ?? "";
        }

        /// <summary>The unique id of the steel object that the referenced element stands for (empty when none).</summary>
        public static Guid GetFabricationUniqueID(Document doc, Reference reference)
        {
            return GetSteelElementProperties(doc.GetElement(reference.ElementId))?.UniqueId ?? Guid.Empty;
        }

        /// <summary>The category of the element's sub-element (a sub-element has its element's category); INVALID when none.</summary>
        public static BuiltInCategory GetRevitBuiltInCategory(Document doc, ElementId elementId, int subelementId)
        {
            Category category = doc.GetElement(elementId)?.Category;
            return category == null ? BuiltInCategory.INVALID : (BuiltInCategory)category.Id.IntegerValue;
        }

        public void SetChanged(SteelElementRegenChangeType changeType)
        {
            element.Properties["SteelRegenChange"] = changeType.ToString();
        }

        private static Element Find(Document doc, Guid uniqueId)
        {
            string uid = uniqueId.ToString();
            return doc.Elements.FirstOrDefault(e => e.Properties.TryGetValue("SteelElementUid", out var value) && uid.Equals(value));
        }
    }

    public static class SteelConnectionUtil
    {
        /// <summary>The elements that the connection handler joins, as references.</summary>
        public static IList<Reference> GetInputMemberInfos(StructuralConnectionHandler handler)
        {
            return handler.GetConnectedElementIds().Select(id => new Reference(id)).ToList();
        }

        /// <summary>A connection handler of the type joining the referenced elements, at the input points given; its name is its
        /// type's. Its origin is the middle of its input points, else the start of the first element it joins.</summary>
        public static StructuralConnectionHandler CreateStructuralConnectionHandler(Document doc, IList<Reference> references, ElementId typeId, string name, IList<ConnectionInputPoint> inputPoints)
        {
            var handler = doc.AddElement(new StructuralConnectionHandler { Name = doc.GetElement(typeId)?.Name });
            Location first = references.Count > 0 ? doc.GetElement(references[0].ElementId)?.Location : null;
            XYZ origin = inputPoints.Count > 0 ? inputPoints.Select(p => p.Point).Aggregate((a, b) => a + b) / inputPoints.Count
                : (first as LocationPoint)?.Point ?? (first as LocationCurve)?.Curve.GetEndPoint(0) ?? XYZ.Zero;
            handler.Properties["X"] = origin.X;
            handler.Properties["Y"] = origin.Y;
            handler.Properties["Z"] = origin.Z;
            handler.Properties["TypeId"] = typeId.IntegerValue;
            handler.Properties["ConnectedElements"] = string.Join(",", references.Select(r => r.ElementId.IntegerValue));
            handler.Properties["InputPoints"] = string.Join(";", inputPoints.Select(p => p.Point.X + "," + p.Point.Y + "," + p.Point.Z + "," + p.UniqueId));
            return handler;
        }
    }

    /// <summary>The kind of steel object that a proxy element stands for.</summary>
    public enum GeomObjectType
    {
        eNotASupported, eBeam, ePlate, eBolt, eAnchor, eWeld, eConnector, eBeamShortening, eBeamNotch, eBeamMulitcontourNotch,
        ePlateShortening, ePlateContourNotch, ePlateContourCut, ePlateVerticalFillet, eConnectionHoleFeature,
        eUserAutoConstructionObject, eUserDefinedConnectionInstance
    }

    /// <summary>A host element standing for a steel object that has no host class of its own (plates, bolts, welds, ...).</summary>
    public class SteelProxyElement : Element
    {
        public static SteelProxyElement Create(Document doc, GeomObjectType objectType)
        {
            var proxy = doc.AddElement(new SteelProxyElement { Name = objectType.ToString() });
            proxy.Properties["GeomObjectType"] = objectType.ToString();
            return proxy;
        }
    }
}
