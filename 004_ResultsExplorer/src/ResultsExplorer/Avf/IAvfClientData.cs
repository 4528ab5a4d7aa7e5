using System.Collections.Generic;
using ResultsExplorer.Sdx;
using Autodesk.Revit.DB;

namespace ResultsExplorer.Avf
{
    /// <summary>
    /// The results of one element (or of several elements sharing one set of points) that an AvfClient draws:
    /// the element's geometry and reference, its points, and for each physical measure its values, units, style
    /// and how it is displayed.
    /// </summary>
    public interface IAvfClientData
    {
        /// <summary>Whether the data covers several elements (their ids, geometry and point indices).</summary>
        bool IsMultipleElementMode();
        int[] MultipleElementIds();
        int[] MultipleElementPointIndices(int id);

        ElementId ElementId();
        GeometryObject ElementGeometry();
        GeometryObject ElementGeometry(int id);
        Reference ElementReference();
        Reference ElementReference(int id);

        /// <summary>The points of a measure's results (all points in multiple element mode).</summary>
        XYZ[] Points(int measure);
        XYZ[] ValueDeformation();

        int PhysicalMeasureCount();
        string PhysicalMeasureId(int measure);
        string PhysicalMeasureName(int measure);
        string PhysicalMeasureStyleName(int measure);
        string PhysicalMeasureUnitName(int measure);
        List<KeyValuePair<string, double>> PhysicalMeasureUnits(int measure);
        SdxData.EDisplaType PhysicalMeasureDisplay(int measure);
        bool IsPhysicalMeasureVector(int measure);
        XYZ PhysicalMeasureVector(int measure);
        double PhysicalMeasureAbsoluteMaximum(int measure);
        double PhysicalMeasureScaleFactor(int measure);

        /// <summary>The number of identical elements a measure's results stand on, each with its points,
        /// deformation and values.</summary>
        int NumIndenticalElems(int measure);
        XYZ[] MojeNowePunkty(int measure, int element);
        XYZ[] MojaDeformacja(int measure, int element);
        double[][] PhysicalMeasureValues(int measure, int element);
    }
}
