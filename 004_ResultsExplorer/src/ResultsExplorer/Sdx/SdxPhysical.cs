using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Sdx
{
    /// <summary>
    /// The values of one physical result for one load case, one a point of an element.
    /// </summary>
    public class SdxPhysical : SdxList<SdxPhysicalValue>
    {
        public SdxPhysical(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public SdxData.EPhysical Id { get; set; }
        public ElementId IdLoadCase { get; set; }

        public static SdxPhysical Create()
        {
            return new SdxPhysical(null, "physical");
        }
    }

    /// <summary>
    /// One value of a physical result: the element (its host id) and node it stands on, the point, and the value
    /// (with its vector for vector results).
    /// </summary>
    public class SdxPhysicalValue : SdxItem
    {
        public SdxPhysicalValue() : this(null, "value")
        {
        }

        public SdxPhysicalValue(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public int IdRevit { get; set; }
        public int IdNode { get; set; }
        public XYZ Point { get; set; }
        public double Value { get; set; }
        public XYZ ValueXYZ { get; set; }

        public static SdxPhysicalValue Create(SdxItem parent)
        {
            return new SdxPhysicalValue(parent, "value");
        }
    }

    /// <summary>
    /// The analytical structure the results stand on: for each element (by its host id) its nodes by id.
    /// </summary>
    public class SdxStructure : SdxItem
    {
        /// <summary>
        /// The elements of the structure with their nodes.
        /// </summary>
        public class SdxStructureElements
        {
            public Dictionary<int, SortedList<int, SdxNode>> Node { get; private set; } = new Dictionary<int, SortedList<int, SdxNode>>();
        }

        public SdxStructure(SdxItem parent, string nodeName) : base(parent, nodeName)
        {
        }

        public SdxStructureElements Element { get; private set; } = new SdxStructureElements();
    }
}
