using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ResultsExplorer.Avf;
using ResultsExplorer.Sdx;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// The results of one element that the explorer draws: the element's geometry and reference, and for each
    /// checked physical its points, values, units and style. The element 0 stands for the results on nodes,
    /// which share one point array over several elements (multiple element mode).
    /// </summary>
    public class VisualizationData : IAvfClientData
    {
        /// <summary>
        /// One physical measure of the element: what is drawn and how.
        /// </summary>
        public class Measure
        {
            public int IdPhysical { get; set; }
            public string Name { get; set; }
            public string StyleName { get; set; }
            public SdxData.EDisplaType Display { get; set; }
            public bool IsVector { get; set; }
            public XYZ Vector { get; set; }
            public double StyleMax { get; set; }
            public double StyleMin { get; set; }
            public double UserMax { get; set; }
            public double UserMin { get; set; }
            public double ScaleFactor { get; set; }
            public string UnitName { get; set; }
            public List<KeyValuePair<string, double>> Units { get; set; }
            public List<XYZ> Points { get; private set; } = new List<XYZ>();
            public List<XYZ> Deformations { get; private set; } = new List<XYZ>();
            public List<double[]> Values { get; private set; } = new List<double[]>();
        }

        public VisualizationData(int id)
        {
            Id = id;
            Measures = new List<Measure>();
        }

        /// <summary>The element's id (the header's element key, 0 for the results on nodes).</summary>
        public int Id { get; private set; }

        public List<Measure> Measures { get; private set; }

        /// <summary>The geometry and reference of each element drawn, by element id.</summary>
        public Dictionary<int, KeyValuePair<GeometryObject, Reference>> ElementGeometryReferenceCollection { get; set; }

        /// <summary>In multiple element mode: the indices of each element's points in the shared point array.</summary>
        public Dictionary<int, List<int>> ElementPointIndicesCollection { get; set; }

        public bool IsMultipleElementMode()
        {
            return Id == 0;
        }

        public int[] MultipleElementIds()
        {
            return ElementPointIndicesCollection == null ? new int[0] : ElementPointIndicesCollection.Keys.ToArray();
        }

        public int[] MultipleElementPointIndices(int id)
        {
            List<int> indices;
            return ElementPointIndicesCollection != null && ElementPointIndicesCollection.TryGetValue(id, out indices) ? indices.ToArray() : new int[0];
        }

        public ElementId ElementId()
        {
            return new ElementId(Id);
        }

        public GeometryObject ElementGeometry()
        {
            return ElementGeometry(Id);
        }

        public GeometryObject ElementGeometry(int id)
        {
            KeyValuePair<GeometryObject, Reference> geometry;
            return ElementGeometryReferenceCollection != null && ElementGeometryReferenceCollection.TryGetValue(id, out geometry) ? geometry.Key : null;
        }

        public Reference ElementReference()
        {
            return ElementReference(Id);
        }

        public Reference ElementReference(int id)
        {
            KeyValuePair<GeometryObject, Reference> geometry;
            return ElementGeometryReferenceCollection != null && ElementGeometryReferenceCollection.TryGetValue(id, out geometry) ? geometry.Value : null;
        }

        public XYZ[] Points(int measure)
        {
            return Measures[measure].Points.ToArray();
        }

        public XYZ[] ValueDeformation()
        {
            Measure deformation = Measures.FirstOrDefault(m => m.Display == SdxData.EDisplaType.DEFORMATION);
            return deformation == null ? null : deformation.Deformations.ToArray();
        }

        public int PhysicalMeasureCount()
        {
            return Measures.Count;
        }

        public string PhysicalMeasureId(int measure)
        {
            return Measures[measure].IdPhysical.ToString();
        }

        public string PhysicalMeasureName(int measure)
        {
            return Measures[measure].Name;
        }

        public string PhysicalMeasureStyleName(int measure)
        {
            return Measures[measure].StyleName;
        }

        public string PhysicalMeasureUnitName(int measure)
        {
            return Measures[measure].UnitName;
        }

        public List<KeyValuePair<string, double>> PhysicalMeasureUnits(int measure)
        {
            return Measures[measure].Units;
        }

        public SdxData.EDisplaType PhysicalMeasureDisplay(int measure)
        {
            return Measures[measure].Display;
        }

        public bool IsPhysicalMeasureVector(int measure)
        {
            return Measures[measure].IsVector;
        }

        public XYZ PhysicalMeasureVector(int measure)
        {
            return Measures[measure].Vector;
        }

        /// <summary>The largest absolute value of the measure's range: the user's range where set, else the style's.</summary>
        public double PhysicalMeasureAbsoluteMaximum(int measure)
        {
            Measure m = Measures[measure];
            double max = Math.Max(Math.Abs(m.UserMax), Math.Abs(m.UserMin));
            return max > 0 ? max : Math.Max(Math.Abs(m.StyleMax), Math.Abs(m.StyleMin));
        }

        public double PhysicalMeasureScaleFactor(int measure)
        {
            return Measures[measure].ScaleFactor;
        }

        /// <summary>The explorer draws each element once: one set of points for a measure that has any.</summary>
        public int NumIndenticalElems(int measure)
        {
            return Measures[measure].Points.Count > 0 ? 1 : 0;
        }

        public XYZ[] MojeNowePunkty(int measure, int element)
        {
            return Measures[measure].Points.ToArray();
        }

        public XYZ[] MojaDeformacja(int measure, int element)
        {
            return Measures[measure].Deformations.ToArray();
        }

        public double[][] PhysicalMeasureValues(int measure, int element)
        {
            return Measures[measure].Values.ToArray();
        }
    }
}
