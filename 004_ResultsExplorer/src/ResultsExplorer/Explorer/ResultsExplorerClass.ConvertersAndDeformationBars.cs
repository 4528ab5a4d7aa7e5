/*
 * Maps integer SdxData.EPhysical identifiers onto Revit ResultsBuilder result types, and copies
 * bar displacement diagrams from a results package into an SdxPhysical collection. Each converter
 * casts the int to EPhysical and switches on it. The envelope variants fold each BOTTOM/TOP pair
 * into one result type, and any unmatched id yields the enum's zero value. DownloadDeformationBars
 * asks the package for Ux, Uy and Uz line graphs of every element for one load case and reads them
 * back in triples. It turns each graph abscissa into a normalized position on the element's
 * analytical curve and adds one value per point, using RevitDocument to resolve elements.
 */
namespace ResultsExplorer.Explorer;

using System.Collections.Generic;
using Sdx;
using Avf;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using static Autodesk.Revit.DB.ResultsBuilder.ResultsPackage;
using Result = Autodesk.Revit.UI.Result;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Collections;
public partial class ResultsExplorerClass : AvfClient, System.Windows.Forms.IWin32Window
{
    /// <summary>
    /// Converts an envelope bar result identifier to the linear result type
    /// </summary>
    private LinearResultType ConvertBarTypeResultsEnvelopeSdxToResBuilder(int id)
    {
        // Left unassigned here, which compiles only because every branch below, including default,
        // sets it before the return.
        LinearResultType resultType;
        // The cast does not validate, so an int outside the defined EPhysical members still
        // reaches the switch and falls to the default branch.
        switch ((SdxData.EPhysical)id)
        {
            // The BOTTOM and TOP ids of a component map to the same linear type, so the returned
            // value no longer says which envelope side was requested.
            case SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
            case SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                resultType = LinearResultType.Fx;
                break;
            case SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
            case SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                resultType = LinearResultType.Fy;
                break;
            case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                resultType = LinearResultType.Fz;
                break;
            case SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
            case SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                resultType = LinearResultType.Mx;
                break;
            case SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
            case SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                resultType = LinearResultType.My;
                break;
            case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP:
                resultType = LinearResultType.Mz;
                break;
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                resultType = LinearResultType.Ux;
                break;
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                resultType = LinearResultType.Uy;
                break;
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:
                resultType = LinearResultType.Uz;
                break;
            // The plain Smax/Smin ids are distinct from the _MY and _MZ variants, which map to
            // their own SmaxMy, SmaxMz, SminMy and SminMz types.
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_TOP:
                resultType = LinearResultType.Smax;
                break;
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP:
                resultType = LinearResultType.SmaxMy;
                break;
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP:
                resultType = LinearResultType.SmaxMz;
                break;
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_TOP:
                resultType = LinearResultType.Smin;
                break;
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP:
                resultType = LinearResultType.SminMy;
                break;
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP:
                resultType = LinearResultType.SminMz;
                break;
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_TOP:
                resultType = LinearResultType.Sfx;
                break;
            // Shear stress ids map to the T-named types Ty and Tz, not to an S-named type.
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP:
                resultType = LinearResultType.Ty;
                break;
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM:
            case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP:
                resultType = LinearResultType.Tz;
                break;
            // An unmatched id returns the zero value of LinearResultType, which callers cannot
            // tell apart from an id that maps to whichever member has value zero.
            default:
                resultType = default(LinearResultType);
                break;
        }
        return resultType;
    }

    /// <summary>
    /// Converts a node result identifier to the node result type
    /// </summary>
    private NodeResultType ConvertNodeTypeResultsSdxToResBuilder(int id)
    {
        // Initialised to the zero value because this switch has no default branch, so an id
        // matched by no case returns that value unchanged.
        NodeResultType resultType = default(NodeResultType);
        switch ((SdxData.EPhysical)id)
        {
            // All three force components collapse into one ReactionForce type, so the axis is
            // lost; the point reaction id is treated as a reaction force too.
            case SdxData.EPhysical.I_EVT_REACTION_FX:
            case SdxData.EPhysical.I_EVT_REACTION_FY:
            case SdxData.EPhysical.I_EVT_REACTION_FZ:
            case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                resultType = NodeResultType.ReactionForce;
                break;
            // The moment ids likewise lose their axis and all become ReactionMoment.
            case SdxData.EPhysical.I_EVT_REACTION_MX:
            case SdxData.EPhysical.I_EVT_REACTION_MY:
            case SdxData.EPhysical.I_EVT_REACTION_MZ:
                resultType = NodeResultType.ReactionMoment;
                break;
            // Translational node displacement ids become Displacement, while the RX/RY/RZ ids
            // below become Rotation.
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                resultType = NodeResultType.Displacement;
                break;
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                resultType = NodeResultType.Rotation;
                break;
        }
        return resultType;
    }

    /// <summary>
    /// Converts an envelope node result identifier to the node result type
    /// </summary>
    private NodeResultType ConvertNodeTypeResultsEnvelopeSdxToResBuilder(int id)
    {
        // Each target type here gathers six ids, a BOTTOM and a TOP id for each of three axes.
        NodeResultType resultType;
        switch ((SdxData.EPhysical)id)
        {
            case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
            case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
            case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
            case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
            case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                resultType = NodeResultType.ReactionForce;
                break;
            case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
            case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
            case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
            case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
            case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                resultType = NodeResultType.ReactionMoment;
                break;
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                resultType = NodeResultType.Displacement;
                break;
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                resultType = NodeResultType.Rotation;
                break;
            // Any other id, including the non-envelope reaction and displacement ids handled by
            // ConvertNodeTypeResultsSdxToResBuilder, ends up at the zero value here.
            default:
                resultType = default(NodeResultType);
                break;
        }
        return resultType;
    }

    /// <summary>
    /// Converts a surface result identifier to the surface result type
    /// </summary>
    private SurfaceResultType ConvertSurfTypeResultsSdxToResBuilder(int id)
    {
        // Starts at the zero value because the switch has no default, so unlisted ids return it.
        SurfaceResultType resultType = default(SurfaceResultType);
        switch ((SdxData.EPhysical)id)
        {
            // The N-named detailed ids map to F-named surface types, for example NXX to Fxx.
            case SdxData.EPhysical.I_FRT_DETAILED_NXX:
                resultType = SurfaceResultType.Fxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_NYY:
                resultType = SurfaceResultType.Fyy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_NXY:
                resultType = SurfaceResultType.Fxy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_QXX:
                resultType = SurfaceResultType.Qxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_QYY:
                resultType = SurfaceResultType.Qyy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_MXX:
                resultType = SurfaceResultType.Mxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_MYY:
                resultType = SurfaceResultType.Myy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_MXY:
                resultType = SurfaceResultType.Mxy;
                break;
            // Unlike the envelope converter, these area ids keep their top/bottom distinction,
            // each mapping to its own separate surface type.
            case SdxData.EPhysical.I_AREA_AX_TOP:
                resultType = SurfaceResultType.AxTop;
                break;
            case SdxData.EPhysical.I_AREA_AX_BOTTOM:
                resultType = SurfaceResultType.AxBottom;
                break;
            case SdxData.EPhysical.I_AREA_AY_TOP:
                resultType = SurfaceResultType.AyTop;
                break;
            case SdxData.EPhysical.I_AREA_AY_BOTTOM:
                resultType = SurfaceResultType.AyBottom;
                break;
            // These displacement ids map onto the surface Ux/Uy/Uz types, not onto node or linear
            // result types.
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
                resultType = SurfaceResultType.Ux;
                break;
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
                resultType = SurfaceResultType.Uy;
                break;
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
                resultType = SurfaceResultType.Uz;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_SXX:
                resultType = SurfaceResultType.Sxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_SYY:
                resultType = SurfaceResultType.Syy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_SXY:
                resultType = SurfaceResultType.Sxy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_TXX:
                resultType = SurfaceResultType.Txx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_TYY:
                resultType = SurfaceResultType.Tyy;
                break;
            // The soil reaction id is handled only here; the envelope surface converter has no
            // case for it.
            case SdxData.EPhysical.I_FRT_DETAILED_SOIL_REACTION_KZ:
                resultType = SurfaceResultType.SoilReactionKz;
                break;
        }
        // Returns the zero value for any id not listed above.
        return resultType;
    }

    /// <summary>
    /// Converts a line load or linear reaction identifier to the surface result type
    /// </summary>
    private SurfaceResultType ConvertLineSurfTypeResultsSdxToResBuilder(int id)
    {
        // Only two ids are recognised; any other id returns the zero value of SurfaceResultType.
        SurfaceResultType resultType = default(SurfaceResultType);
        switch ((SdxData.EPhysical)id)
        {
            case SdxData.EPhysical.I_LTD_LOAD_SURF_FZ:
                resultType = SurfaceResultType.SurfaceLoadFz;
                break;
            case SdxData.EPhysical.I_LTD_REACTIONS_LINEAR:
                resultType = SurfaceResultType.LinearReactions;
                break;
        }
        return resultType;
    }

    /// <summary>
    /// Converts an envelope surface result identifier to the surface result type
    /// </summary>
    private SurfaceResultType ConvertSurfTypeResultsEnvelopeSdxToResBuilder(int id)
    {
        // Assigned on every branch, including the default, before the return.
        SurfaceResultType resultType;
        switch ((SdxData.EPhysical)id)
        {
            // BOTTOM and TOP ids of each quantity fold into one surface type, so the side is not
            // part of the result.
            case SdxData.EPhysical.I_FRT_DETAILED_NXX_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_NXX_TOP:
                resultType = SurfaceResultType.Fxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_NYY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_NYY_TOP:
                resultType = SurfaceResultType.Fyy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_NXY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_NXY_TOP:
                resultType = SurfaceResultType.Fxy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_QXX_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_QXX_TOP:
                resultType = SurfaceResultType.Qxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_QYY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_QYY_TOP:
                resultType = SurfaceResultType.Qyy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_MXX_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_MXX_TOP:
                resultType = SurfaceResultType.Mxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_MYY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_MYY_TOP:
                resultType = SurfaceResultType.Myy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_MXY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_MXY_TOP:
                resultType = SurfaceResultType.Mxy;
                break;
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM:
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP:
                resultType = SurfaceResultType.Ux;
                break;
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP:
                resultType = SurfaceResultType.Uy;
                break;
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM:
            case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP:
                resultType = SurfaceResultType.Uz;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_SXX_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_SXX_TOP:
                resultType = SurfaceResultType.Sxx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_SYY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_SYY_TOP:
                resultType = SurfaceResultType.Syy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_SXY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_SXY_TOP:
                resultType = SurfaceResultType.Sxy;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_TXX_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_TXX_TOP:
                resultType = SurfaceResultType.Txx;
                break;
            case SdxData.EPhysical.I_FRT_DETAILED_TYY_BOTTOM:
            case SdxData.EPhysical.I_FRT_DETAILED_TYY_TOP:
                resultType = SurfaceResultType.Tyy;
                break;
            // Area and soil reaction ids have no envelope case here and therefore reach this
            // default.
            default:
                resultType = default(SurfaceResultType);
                break;
        }
        return resultType;
    }

    /// <summary>
    /// Reads bar deformation diagrams of a load case and adds the values to the physical collection
    /// </summary>
    protected virtual bool DownloadDeformationBars(ResultsPackage package, ElementId idRevitCase, SdxPhysical physical)
    {
        // Stays false only when the graph count is not a multiple of three; in that case nothing
        // is added to physical.
        bool result = false;
        // Graphs are requested in metric units, which is why the abscissa is later divided by the
        // curve length scaled by FeetToMeters.
        LineGraphParameters graphParameters = new LineGraphParameters(UnitsSystem.Metric);
        // The order Ux, Uy, Uz matters: the loop reads graphs[i], graphs[i + 1] and graphs[i + 2]
        // as X, Y and Z, relying on the package returning one triple per element in request order.
        List<LinearResultType> resultTypes = new List<LinearResultType>();
        resultTypes.Add(LinearResultType.Ux);
        resultTypes.Add(LinearResultType.Uy);
        resultTypes.Add(LinearResultType.Uz);
        // Graphs are fetched for every element in the package but for the single load case
        // idRevitCase.
        ICollection<ElementId> elementIds = package.ElementIds;
        // Passing an empty list here is allowed by the loop below: zero graphs pass the modulo
        // test, so the method returns true with nothing added.
        IList<LineGraph> graphs = package.GetLineGraphs(elementIds, new List<ElementId>() { idRevitCase }, resultTypes, graphParameters);
        // Guards the triple indexing below; with a count that is a multiple of three, i + 2 is
        // always within range when i is a multiple of three.
        if (graphs.Count % 3 == 0)
        {
            result = true;
            int nodeId = 0;
            // Only indices that start a triple do any work. With six graphs, for example, the body
            // runs for i = 0 and i = 3.
            for (int i = 0; i < graphs.Count; i++)
            {
                if (i % 3 == 0)
                {
                    // The element is resolved from the first graph of the triple, and its category
                    // id is cast to BuiltInCategory to decide whether it is a bar.
                    Element element = RevitDocument.GetElement(graphs[i].ElementId);
                    BuiltInCategory category = (BuiltInCategory)element.Category.Id.IntegerValue;
                    switch (category)
                    {
                        // Only analytical beams, braces and columns and physical structural
                        // columns and framing are read; elements of any other category are skipped
                        // without affecting the result flag.
                        case BuiltInCategory.OST_ColumnAnalytical:
                        case BuiltInCategory.OST_BraceAnalytical:
                        case BuiltInCategory.OST_BeamAnalytical:
                        case BuiltInCategory.OST_StructuralColumns:
                        case BuiltInCategory.OST_StructuralFraming:
                            AnalyticalModel analyticalModel = null;
                            // Analytical-category elements are cast directly, while physical
                            // members ask for their attached analytical model; in either case a
                            // null model means the element is skipped.
                            if (category == BuiltInCategory.OST_BeamAnalytical
                                || category == BuiltInCategory.OST_ColumnAnalytical
                                || category == BuiltInCategory.OST_BraceAnalytical)
                            {
                                analyticalModel = element as AnalyticalModel;
                            }
                            else
                            {
                                analyticalModel = element.GetAnalyticalModel();
                            }
                            if (analyticalModel != null)
                            {
                                LineGraph graphX = graphs[i];
                                LineGraph graphY = graphs[i + 1];
                                LineGraph graphZ = graphs[i + 2];
                                // Only members whose active analytical geometry is a single curve
                                // are processed, because the point positions are mapped onto one
                                // curve.
                                IList<Curve> curves = analyticalModel.GetCurves(AnalyticalCurveType.ActiveCurves);
                                if (curves.Count == 1)
                                {
                                    // The length is taken from this curve so that graph abscissas
                                    // can be normalised against it.
                                    Curve curve = analyticalModel.GetCurve();
                                    double length = curve.Length;
                                    // Iterates by the X graph's point count and indexes the Y and
                                    // Z graphs with the same j, so all three graphs are expected
                                    // to share point positions.
                                    for (int j = 0; j < graphX.Points.Count; j++)
                                    {
                                        // Incremented before use, so the first point of each
                                        // element gets node id 1.
                                        nodeId++;
                                        UV graphPoint = graphX.Points[j];
                                        // For example, a 10 ft curve is 3.048 m, so an abscissa of
                                        // 1.524 gives parameter 0.5; clamping keeps values
                                        // slightly outside the curve within the normalized range
                                        // that Evaluate expects.
                                        double parameter = graphPoint.U / (length * SdxData.FeetToMeters);
                                        if (parameter < 0d) parameter = 0d;
                                        if (parameter > 1d) parameter = 1d;
                                        // The true argument makes Evaluate treat the parameter as
                                        // normalized, so 0 is the curve start and 1 is its end.
                                        XYZ point = curve.Evaluate(parameter, true);
                                        SdxPhysicalValue value = new SdxPhysicalValue();
                                        // ValueXYZ carries all three displacement components,
                                        // while the scalar Value holds only the Uz component.
                                        value.ValueXYZ = new XYZ(graphX.Points[j].V, graphY.Points[j].V, graphZ.Points[j].V);
                                        value.Value = graphZ.Points[j].V;
                                        value.IdNode = nodeId;
                                        // IdRevit records the element's integer id so that each
                                        // value can be traced back to its element.
                                        value.IdRevit = graphX.ElementId.IntegerValue;
                                        // The stored point is the location on the model curve in
                                        // Revit coordinates, not the graph abscissa.
                                        value.Point = point;
                                        physical.Add(value);
                                    }
                                }
                            }
                            break;
                    }
                    // Runs after the switch for every triple start, whatever the category, so node
                    // ids restart at 1 for each element.
                    nodeId = 0;
                }
            }
        }
        // True means only that the graph count was a multiple of three, not that any value was
        // added.
        return result;
    }
}
