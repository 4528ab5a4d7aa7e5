// Stand-in for the host API: spot dimensions as alignment station labels. A label refers to its alignment
// ("Reference": the alignment's id), lies in a view ("OwnerViewId"), has a type ("TypeId") and keeps its
// station in its station parameter; a label made alone is in the station label category, one of a set in
// the station label set category (with the set's offset in "Offset").
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Reference
    {
        internal Reference(ElementId elementId) { ElementId = elementId; }
        public Reference(Element element) : this(element.Id) { }

        public ElementId ElementId { get; }
    }

    public class ReferenceArray
    {
        private readonly List<Reference> references = new List<Reference>();

        internal ReferenceArray(IEnumerable<Reference> references) { this.references.AddRange(references); }

        public int Size => references.Count;

        public Reference this[int index] => references[index];
    }

    public class SpotDimensionType : Element
    {
        /// <summary>A spot dimension type in a category (the host's internal type creation).</summary>
        internal static SpotDimensionType Create(Document document, string name, ElementId categoryId)
        {
            var type = new SpotDimensionType { Name = name };
            type.Properties["Category"] = categoryId.IntegerValue;
            return document.AddElement(type);
        }
    }

    public class SpotDimension : Element
    {
        private const int StationLabelCategory = -2001016, StationLabelSetCategory = -2001017;

        public ReferenceArray References
        {
            get
            {
                ElementId id = IdProperty("Reference");
                return new ReferenceArray(id == ElementId.InvalidElementId ? new Reference[0] : new[] { new Reference(id) });
            }
        }

        public SpotDimensionType SpotDimensionType
        {
            get { return Document?.GetElement(GetTypeId()) as SpotDimensionType; }
            set { Properties["TypeId"] = value.Id.IntegerValue; }
        }

        /// <summary>A station label of an alignment in a view, at a point, with or without its leader (the host's internal creation).</summary>
        internal static SpotDimension CreateAlignmentStationLabel(Element alignment, View view, XYZ point, bool hasLeader, XYZ leaderEnd, XYZ leaderShoulder)
        {
            SpotDimension label = Label(alignment, view, StationLabelCategory);
            label.Properties["Point"] = new[] { point.X, point.Y, point.Z };
            label.Properties["HasLeader"] = hasLeader;
            return label;
        }

        /// <summary>A station label of a type at each station between the two that is a multiple of the interval (the host's internal creation).</summary>
        internal static IList<ElementId> CreateAlignmentStationLabelSet(Element alignment, View view, ElementId typeId, double startStation, double endStation,
            double interval, double offset)
        {
            var ids = new List<ElementId>();
            for (double station = Math.Ceiling(startStation / interval - 1e-9) * interval; station <= endStation + 1e-9; station += interval)
            {
                SpotDimension label = Label(alignment, view, StationLabelSetCategory);
                label.Properties["TypeId"] = typeId.IntegerValue;
                label.Properties["Offset"] = offset;
                label.get_Parameter(BuiltInParameter.SPOT_ELEV_POSITION_NUMBER_2VAL).Set(station);
                ids.Add(label.Id);
            }
            return ids;
        }

        private static SpotDimension Label(Element alignment, View view, int category)
        {
            var label = new SpotDimension();
            label.Properties["Category"] = category;
            label.Properties["Reference"] = alignment.Id.IntegerValue;
            label.Properties["OwnerViewId"] = view.Id.IntegerValue;
            return alignment.Document.AddElement(label);
        }
    }
}
