/*
 * Downloads one result kind for one load case from a Revit remote results package and turns it
 * into an SdxPhysical set of point values for the visualizer. The handler loads the package, or
 * creates it from its descriptor, and maps the numeric idPhysical to an SdxData.EPhysical kind. It
 * then runs each query family that the Convert… helpers report as applicable: deformations, line
 * graphs, node results, bar-node results, surface-node results, surface graphs or surface line
 * graphs. Most families that return data record a min/max extreme for the load case in
 * Project_Header.Result and widen the range of its measure type in Project_Header.Measure. Some
 * also register SdxNode objects through Add. The finished set is stored in
 * Visualizer_ResultRegularData under syncVisualizerRegularData, and the handler then unsubscribes
 * itself from the progress callback.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Media.Media3D;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;
using ResultsExplorer.Properties;
using ResultsExplorer.Sdx;
using ResultsExplorer.Avf;
using Document = Autodesk.Revit.DB.Document;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// provides methods to get values of elements
    /// </summary>
    public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable
    {
        /// <summary>
        /// Completion handler attached to a progress callback's OnCompleting event. It must keep
        /// the delegate's signature, since it detaches itself with -= at the end. packageName is
        /// the Guid used for both package lookups. idLoadCase is the single load case queried.
        /// idPhysical is the numeric result kind and also the key into Project_Header.Result.
        /// physicalName is the measurement name used only by the generic bar and surface queries.
        /// The method is virtual, so a derived class can replace the whole download.
        /// </summary>
        protected virtual void Downloader_OnCompleting_ResultRegular(DialogProgressCallbackManager.Callback progressCallback, Guid packageName, ElementId idLoadCase = null, int idPhysical = 0, string physicalName = null)
        {
            // Becomes true as soon as any query family finds data. At the end it decides between
            // storing results and reporting the no-result error; nothing resets it once set.
            bool haveResult = false;

            // One set collects every SdxPhysicalValue from all branches below, so several query
            // families can add points into the same result for one idPhysical.
            SdxPhysical results = SdxPhysical.Create();
            // The results access is created for RevitDocument, and the package and its descriptor
            // are both looked up by the same Guid. The descriptor is only used when no package
            // object comes back.
            RemoteResultsAccess remoteResultsAccess= RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
            ResultsPackage resultsPackage = remoteResultsAccess.GetResultsPackage(packageName);
            ResultsPackageDescriptor resultsPackageDescriptor = remoteResultsAccess.GetResultsPackageDescriptor(packageName);
            // Lists the measurements the package or its descriptor declares. Only the deformation
            // branch reads it, to check which displacement components actually carry results.
            IList<MeasurementDescription> res = null;
            // A missing package is rebuilt from its descriptor. In that case the measurement list
            // comes from the descriptor rather than the package.
            if (resultsPackage == null)
            {
                if (resultsPackageDescriptor == null)
                {
                    // With neither a package nor a descriptor there is nothing to read. The
                    // handler leaves here before storing anything, before the no-result message
                    // and before the unsubscribe at the end.
                    return;
                }
                else if (resultsPackageDescriptor != null)
                {
                    // From here on resultsPackage is the package every query below reads from.
                    resultsPackage = remoteResultsAccess.CreateResultsPackage(resultsPackageDescriptor);
                    res = resultsPackageDescriptor.Measurements;
                }
            }
            else
            {
                res = resultsPackage.Measurements;
            }

            // Every query below takes a list of load cases. This one always holds exactly the
            // single idLoadCase passed in, so each value and extreme read in this method belongs
            // to that load case alone.
            List<ElementId> loadCases = new List<ElementId>();
            loadCases.Add(idLoadCase);
            // Codes below 4000 are cast straight to EPhysical, so they must be existing enum
            // values. Codes from 4000 up fall into four generic kinds by thousand range; for
            // example, 5123 becomes I_RES_OTHER_BAR and 7500 becomes I_RES_OTHER_SCALAR. Because
            // many codes share one generic kind, idPhysical rather than results.Id is the storage
            // key for those at the end.
            if (idPhysical < 4000)
                results.Id = (SdxData.EPhysical)idPhysical;
            else if (idPhysical >= 4000 && idPhysical < 5000)
                results.Id = SdxData.EPhysical.I_RES_OTHER_NODE;
            else if (idPhysical >= 5000 && idPhysical < 6000)
                results.Id = SdxData.EPhysical.I_RES_OTHER_BAR;
            else if (idPhysical >= 6000 && idPhysical < 7000)
                results.Id = SdxData.EPhysical.I_RES_OTHER_SURF; //6000 - 7000 surface
            else
                results.Id = SdxData.EPhysical.I_RES_OTHER_SCALAR; //7000 and above scalar

            // Tags the set with its load case, so stored results for different load cases of the
            // same kind can be told apart.
            results.IdLoadCase = idLoadCase;
            // The Revit element id written into IdRevit. It is shared by all branches and only
            // assigned in some cases. An element that doesn't assign it reuses the last value,
            // which starts at -1.
            int id = -1;
            // Deformation is the only kind that combines bar and surface displacement data. Every
            // other kind goes through the query families in the else branch.
            if (results.Id == SdxData.EPhysical.I_RES_DEFORMATION)
            {
                string[] arrayResDef = new string[] {LinearResultType.Ux.ToString(), LinearResultType.Uy.ToString(), LinearResultType.Uz.ToString() };
                // Bars are read only when all three components, named after LinearResultType Ux,
                // Uy and Uz, appear with HasResults set and result type UBar. The Count == 3 test
                // needs all three, so a package with only Ux and Uy skips bars entirely.
                IList<MeasurementDescription> MresDef = res.Where(m => m.HasResults == true && m.ResultType == MeasurementResultType.UBar && arrayResDef.Contains(m.Name)).ToList<MeasurementDescription>();
                bool existResLin = MresDef.Count == 3;
                // The same array variable is reused with the SurfaceResultType names and the USurf
                // type, so surfaces also need all three components present.
                arrayResDef = new string[] { SurfaceResultType.Ux.ToString(), SurfaceResultType.Uy.ToString(), SurfaceResultType.Uz.ToString() };
                IList<MeasurementDescription> MresDefSurf = res.Where(m => m.HasResults == true && m.ResultType == MeasurementResultType.USurf && arrayResDef.Contains(m.Name)).ToList<MeasurementDescription>();
                bool existResSurf = MresDefSurf.Count == 3;
                
                bool haveRes1 = false;
                bool haveRes2 = false;
                if (existResLin)
                {
                    // DownloadDeformationBars adds bar points into results and reports whether it
                    // added anything. DownloadDeformationSurfaces at the next step does the same
                    // for surfaces.
                    haveRes1 = DownloadDeformationBars(resultsPackage, idLoadCase, results);
                }

                if (existResSurf)
                {
                    haveRes2 = DownloadDeformationSurfaces(resultsPackage, idLoadCase, results);
                }

                // Either family finding data is enough for haveResult. The two download calls have
                // already run, so both sets of points are in results regardless.
                haveResult = haveRes1 | haveRes2;

                if (
                    haveResult
                )
                {
                    // Single throws unless exactly one SdxLoadCase in Project_Header.LoadCase has
                    // this Id. The load case must therefore be registered in the header before
                    // results are downloaded for it.
                    SdxLoadCase sdxLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    // LoadCaseExtremes is keyed by load case Id. When an extreme for this load
                    // case already exists it is kept as it is and nothing is recomputed.
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(sdxLC.Id))
                    {
                    }
                    else
                    {
                        // In this branch min stays 0, and max is the larger of the bar and surface
                        // maxima, each computed only when that family exists. For example, a bar
                        // maximum of 0.012 and a surface maximum of 0.030 give the range 0 to
                        // 0.030.
                        double min = 0;
                        double max = 0;
                        double maxD1 = 0;
                        double maxD2 = 0;
                        if (existResLin)
                            Project_Header.GetMaxMinDeformationBars(idLoadCase, resultsPackage, out maxD1);
                        if (existResSurf)
                            Project_Header.GetMaxDeformationSurfaces(idLoadCase, resultsPackage, out maxD2);
                        max = Math.Max(maxD1, maxD2);
                        SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                        SdxExtreme maxMinResult = SdxExtreme.Create(resInfo);
                        maxMinResult.IdLoadCase = sdxLC.Id;
                        maxMinResult.MinValue = min;
                        maxMinResult.Max = max;
                        resInfo.LoadCaseExtremes.Add(maxMinResult);
                        // The measure-type range is only ever widened. It keeps the larger
                        // MaxValue and the smaller MinValue of the current range and this extreme,
                        // so all results sharing a MeasureType share one range across load cases.
                        // For example, a range of -5..8 and a new extreme of -2..12 become -5..12.
                        Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(
                            Project_Header.Measure[resInfo.MeasureType].MaxValue,
                            maxMinResult.Max);
                        Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(
                            Project_Header.Measure[resInfo.MeasureType].MinValue,
                            maxMinResult.MinValue);
                    }
                }
            }
            else
            {
                // One parameter object, built for UnitsSystem.Imperial, is shared by both
                // line-graph queries below.
                LineGraphParameters lineGraphParameters = new LineGraphParameters(UnitsSystem.Imperial);
                // Generic bar results are queried by the measurement name physicalName rather than
                // by a LinearResultType. haveResult is set before the count check, so this branch
                // counts as a result even when no graphs return. This branch records no extreme.
                if (results.Id == SdxData.EPhysical.I_RES_OTHER_BAR)
                {
                    haveResult = true;
                    // Queries every element id in the package for the single load case. Each
                    // returned graph carries its element id and a list of (distance, value)
                    // points.
                    IList<LineGraph> dataLineForces = resultsPackage.GetLineGraphs(resultsPackage.ElementIds.ToList(), loadCases, new List<string>() { physicalName }, lineGraphParameters);
                    if (dataLineForces.Count > 0)
                    {
                        // Counts points across all graphs rather than per element, so every value
                        // added in this branch gets a distinct IdNode.
                        int idNode = 0;
                        foreach (var item in dataLineForces)
                        {
                            Element elemLine = RevitDocument.GetElement(item.ElementId);
                            // The element's category id is cast to BuiltInCategory to decide how
                            // its analytical model is reached.
                            BuiltInCategory bic = (BuiltInCategory)elemLine.Category.Id.IntegerValue;
                            AnalyticalModel model;
                            // For foundations, foundation slabs, floors and framing, the physical
                            // element is asked for its analytical model, and IdRevit is the
                            // physical element's id. Any other element must itself be an
                            // AnalyticalModel, with IdRevit taken from its GetElementId. Otherwise
                            // model is null and the element is skipped.
                            if ((bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor || bic == BuiltInCategory.OST_StructuralFraming))
                            {
                                model = elemLine.GetAnalyticalModel();

                                id = elemLine.Id.IntegerValue;
                            }
                            else
                            {
                                model = elemLine as AnalyticalModel;
                                if (model != null)
                                    id = model.GetElementId().IntegerValue;
                            }

                            if (model != null)
                            {
                                // Only models whose active analytical geometry is a single curve
                                // are sampled. A model with several active curves contributes no
                                // values.
                                IList<Curve> curve = model.GetCurves(AnalyticalCurveType.ActiveCurves);
                                if (curve.Count == 1)
                                {
                                    Curve xyz = model.GetCurve();
                                    XYZ point = null;
                                    double length = xyz.Length;
                                    double u = 0;
                                    foreach (UV uv in item.Points)
                                    {
                                        idNode++;
                                        // U is a distance along the member. Dividing by length *
                                        // FeetToMeters turns it into a normalized curve parameter.
                                        // For example, a U equal to half of length * FeetToMeters
                                        // gives u = 0.5, the curve midpoint. Distances past either
                                        // end clamp to 0 or 1, so Evaluate(u, true) always stays
                                        // on the curve.
                                        u = uv.U / (length * SdxData.FeetToMeters);
                                        if (u < 0)
                                            u = 0;
                                        if (u > 1)
                                            u = 1;
                                        point = xyz.Evaluate(u, true);
                                        SdxPhysicalValue value = new SdxPhysicalValue();
                                        // Value carries the raw graph ordinate V, and ValueXYZ
                                        // stores the same number as its Z component.
                                        value.Value = uv.V;
                                        value.ValueXYZ = new XYZ(0, 0, uv.V);
                                        value.IdNode = idNode;
                                        value.IdRevit = id;
                                        value.Point = point;
                                        results.Add(value);
                                    }
                                }
                                else
                                {
                                    //Not supported
                                }
                            }
                        }
                    }
                }

                // This typed bar query runs in addition to the generic one above. A conversion
                // result of 0 means idPhysical has no LinearResultType, which skips the whole
                // section.
                List<LinearResultType> linearResultTypes = new List<LinearResultType>();
                LinearResultType element1DType = ConvertBarTypeResultsSdxToResBuilder(idPhysical);
                linearResultTypes.Add(element1DType);
                if (element1DType != 0)
                {
                    // Same element list, load case list and parameters as the generic query, but
                    // selected by result type instead of by name.
                    IList<LineGraph> dataLine = resultsPackage.GetLineGraphs(resultsPackage.ElementIds.ToList(), loadCases, linearResultTypes, lineGraphParameters);
                    if (dataLine.Count > 0)
                    {
                        haveResult = true;

                        // Same lookup as the deformation branch, so exactly one load case with
                        // this Id must exist in the header.
                        SdxLoadCase sdxLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                        if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(sdxLC.Id))
                        {
                        }
                        else
                        {
                            double min = 0;
                            double max = 0;

                            // The package returns the extremes for this type and load case
                            // directly, so they are not derived from the points in dataLine.
                            resultsPackage.GetLineGraphsExtremes(loadCases, linearResultTypes, out min, out max);
                            // Types coded 1015 to 1023 are divided by 1,000,000 both here and for
                            // each point below, so extremes and values stay in the same scale. For
                            // example, an extreme of 2,500,000 is stored as 2.5.
                            if ((int)element1DType >= 1015 && (int)element1DType <= 1023)//conical stress
                            {
                                min = min / 1000000;
                                max = max / 1000000;
                            }

                            // Only when type 1040 is read as I_LTD_REDUCTION_PERCENTAGE, each
                            // value v becomes (1 - v) * 100; for example, 0.25 becomes 75. The
                            // same mapping is applied per point further down, so the extremes
                            // match the displayed values.
                            if ((int)element1DType == 1040 && results.Id == SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE)
                            {
                                min = (1 - min) * 100;
                                // Because the mapping reverses order, the two bounds are swapped
                                // afterwards. For example, min 0.7 and max 0.9 become 10 and 30.
                                max = (1 - max) * 100;
                                if (min > max)
                                {
                                    double swap = min;
                                    min = max;
                                    max = swap;
                                }
                            }

                            SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                            SdxExtreme maxMinResult = SdxExtreme.Create(resInfo);
                            maxMinResult.IdLoadCase = sdxLC.Id;
                            maxMinResult.MinValue = min;
                            maxMinResult.Max = max;
                            resInfo.LoadCaseExtremes.Add(maxMinResult);
                            Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(
                                Project_Header.Measure[resInfo.MeasureType].MaxValue,
                                maxMinResult.Max);
                            Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(
                                Project_Header.Measure[resInfo.MeasureType].MinValue,
                                maxMinResult.MinValue);
                        }

                        // A running counter across all graphs in this section, shared by the
                        // analytical-curve and boundary-condition paths.
                        int idRef1 = 0;
                        foreach (LineGraph item in dataLine)
                        {
                            Element elemLine = RevitDocument.GetElement(item.ElementId);
                            BuiltInCategory bic = (BuiltInCategory)elemLine.Category.Id.IntegerValue;
                            AnalyticalModel model;
                            // Unlike the generic branch, these four categories get a null model
                            // here. They fall into the else path, which only handles Generic Model
                            // boundary conditions, so they add no values in this section. All
                            // other elements are asked for their analytical model.
                            if ((bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor || bic == BuiltInCategory.OST_StructuralFraming))
                            {
                                model = null;
                                id = elemLine.Id.IntegerValue;
                            }
                            else
                            {
                                model = elemLine.GetAnalyticalModel();
                                id = elemLine.Id.IntegerValue;
                            }

                            if (model != null)
                            {
                                IList<Curve> curve = model.GetCurves(AnalyticalCurveType.ActiveCurves);
                                if (curve.Count == 1)
                                {
                                    // Points are placed with the same normalization and clamping
                                    // as in the generic bar branch.
                                    Curve xyz = model.GetCurve();
                                    XYZ point = null;
                                    double length = xyz.Length;
                                    double u = 0;
                                    foreach (UV uv in item.Points)
                                    {
                                        idRef1++;
                                        u = uv.U / (length * SdxData.FeetToMeters);
                                        if (u < 0)
                                            u = 0;
                                        if (u > 1)
                                            u = 1;
                                        point = xyz.Evaluate(u, true);
                                        SdxPhysicalValue value = new SdxPhysicalValue();
                                        // The per-point scaling mirrors the extreme handling
                                        // above: codes 1015 to 1023 are divided by 1,000,000, and
                                        // type 1040 under the reduction-percentage kind is
                                        // inverted to a percentage.
                                        if ((int)element1DType >= 1015 && (int)element1DType <= 1023)
                                            value.Value = uv.V / 1000000;
                                        else
                                        {
                                            if ((int)element1DType == 1040 && results.Id == SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE)
                                            {
                                                value.Value = (1 - uv.V) * 100;
                                            }
                                            else
                                                value.Value = uv.V;
                                        }
                                        // ValueXYZ always keeps the raw ordinate uv.V, without the
                                        // scaling or percentage mapping applied to Value.
                                        value.ValueXYZ = new XYZ(0, 0, uv.V);
                                        value.IdNode = idRef1;
                                        value.IdRevit = id;
                                        value.Point = point;
                                        results.Add(value);
                                    }
                                }
                                else
                                { //Not supported
                                }
                            }
                            else
                            {
                                // Generic Model elements are read as boundary conditions. Only
                                // line conditions are sampled, along their own curve with the same
                                // normalization and clamping. Their IdRevit is the host element's
                                // id, not the condition's own id.
                                if (bic == BuiltInCategory.OST_GenericModel)
                                {
                                    BoundaryConditions condition = elemLine as BoundaryConditions;
                                    if (condition.GetBoundaryConditionsType() == BoundaryConditionsType.Line)
                                    {
                                        Curve xyz = condition.GetCurve();
                                        XYZ point = null;
                                        double length = xyz.Length;
                                        double u = 0;
                                        foreach (UV uv in item.Points)
                                        {
                                            idRef1++;
                                            u = uv.U / (length * SdxData.FeetToMeters);
                                            if (u < 0)
                                                u = 0;
                                            if (u > 1)
                                                u = 1;
                                            point = xyz.Evaluate(u, true);
                                            SdxPhysicalValue val = new SdxPhysicalValue();

                                            val.ValueXYZ = new XYZ(0, 0, uv.V);
                                            val.Value = uv.V;
                                            val.IdNode = idRef1;
                                            val.IdRevit = condition.HostElement.Id.IntegerValue;
                                            val.Point = point;
                                            results.Add(val);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Numbers nodes and is shared by the node, bar-node and surface-node sections
                // below. It keeps counting across all three until the surface-graph sections reset
                // it.
                int idRef = 0;
                // A return of 0 means idPhysical has no NodeResultType, and the node section is
                // skipped.
                NodeResultType nodeResultType = ConvertNodeTypeResultsSdxToResBuilder(idPhysical);
                if (nodeResultType != 0)
                {
                    // Each NodeResult holds an element id and a vector value. Which vector
                    // component is used depends on results.Id.
                    IList<NodeResult> dataNode = resultsPackage.GetNodeResults(resultsPackage.ElementIds.ToList(), loadCases, nodeResultType);
                    if (dataNode.Count > 0)
                    {
                        haveResult = true;

                        SdxLoadCase sdxLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                        if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(sdxLC.Id))
                        {
                        }
                        else
                        {
                            // The extremes come back as vectors, and the switch below keeps the
                            // component matching results.Id. X is used for the FX, MX, UX and RX
                            // kinds, Y for the Y kinds, and Z for the Z kinds and
                            // I_LTD_REACTIONS_POINT. Any other Id leaves MinValue and Max as
                            // SdxExtreme.Create set them.
                            XYZ min = new XYZ();
                            XYZ max = new XYZ();
                            resultsPackage.GetNodeResultsExtremes(loadCases, nodeResultType, out min, out max);
                            SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                            SdxExtreme maxMinResult = SdxExtreme.Create(resInfo);
                            maxMinResult.IdLoadCase = sdxLC.Id;
                            switch (results.Id)
                            {
                                case SdxData.EPhysical.I_EVT_REACTION_FX:
                                case SdxData.EPhysical.I_EVT_REACTION_MX:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                                    maxMinResult.MinValue = min.X;
                                    maxMinResult.Max = max.X;
                                    break;

                                case SdxData.EPhysical.I_EVT_REACTION_FY:
                                case SdxData.EPhysical.I_EVT_REACTION_MY:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                                    maxMinResult.MinValue = min.Y;
                                    maxMinResult.Max = max.Y;
                                    break;

                                case SdxData.EPhysical.I_EVT_REACTION_FZ:
                                case SdxData.EPhysical.I_EVT_REACTION_MZ:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                                case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                                    maxMinResult.MinValue = min.Z;
                                    maxMinResult.Max = max.Z;
                                    break;

                            }

                            resInfo.LoadCaseExtremes.Add(maxMinResult);
                            Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(
                                Project_Header.Measure[resInfo.MeasureType].MaxValue,
                                maxMinResult.Max);
                            Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(
                                Project_Header.Measure[resInfo.MeasureType].MinValue,
                                maxMinResult.MinValue);
                        }

                        // Each accepted node result adds one value and one SdxNode carrying the
                        // same idRef, which links the value to its node.
                        foreach (NodeResult res1 in dataNode)
                        {
                            Element elemBoundary = RevitDocument.GetElement(res1.ElementId);
                            // Boundary conditions are placed at their own Point. IdRelative
                            // records the host's id, or stays 0 when the condition has no host.
                            if (elemBoundary is BoundaryConditions)
                            {
                                idRef++;
                                int existRef = 0;
                                BoundaryConditions condition = elemBoundary as BoundaryConditions;
                                XYZ nodeCoords = new XYZ(condition.Point.X, condition.Point.Y, condition.Point.Z);

                                if (condition.HostElement != null)
                                {
                                    existRef = condition.HostElement.GetElementId().IntegerValue;
                                }

                                SdxPhysicalValue value = new SdxPhysicalValue();
                                // Same component choice as for the extreme. A kind outside the
                                // listed cases leaves Value at its default.
                                switch (results.Id)
                                {
                                    case SdxData.EPhysical.I_EVT_REACTION_FX:
                                    case SdxData.EPhysical.I_EVT_REACTION_MX:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                                        value.Value = res1.Value.X;
                                        break;

                                    case SdxData.EPhysical.I_EVT_REACTION_FY:
                                    case SdxData.EPhysical.I_EVT_REACTION_MY:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                                        value.Value = res1.Value.Y;
                                        break;

                                    case SdxData.EPhysical.I_EVT_REACTION_FZ:
                                    case SdxData.EPhysical.I_EVT_REACTION_MZ:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                                    case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                                        value.Value = res1.Value.Z;
                                        break;
                                }

                                value.Point = nodeCoords;
                                value.IdNode = idRef;
                                // Node values carry IdRevit 0. The only link to an element is the
                                // node's IdRelative.
                                value.IdRevit = 0;
                                results.Add(value);

                                SdxNode sdxNode = SdxNode.Create(null);
                                sdxNode.IdRevit = 0;
                                sdxNode.Id = idRef;
                                sdxNode.IdRobot = 0;
                                sdxNode.IdRelative = existRef;
                                // The node gets the Revit coordinates multiplied by FeetToMeters,
                                // while value.Point keeps the unscaled Revit coordinates.
                                sdxNode.Set(nodeCoords.X * SdxData.FeetToMeters, nodeCoords.Y * SdxData.FeetToMeters, nodeCoords.Z * SdxData.FeetToMeters);

                                Add(sdxNode);
                            }
                            else
                            {
                                BuiltInCategory bic = (BuiltInCategory)elemBoundary.Category.Id.IntegerValue;
                                // Other elements count only as Generic Model with a single-point
                                // analytical model. idRef advances for every Generic Model
                                // element, even one that adds nothing, so IdNode numbers can have
                                // gaps.
                                if (bic == BuiltInCategory.OST_GenericModel)
                                {
                                    idRef++;
                                    AnalyticalModel myModel = elemBoundary.GetAnalyticalModel();
                                    if (myModel.IsSinglePoint())
                                    {
                                        XYZ nodeCoords = myModel.GetPoint();

                                        SdxPhysicalValue value = new SdxPhysicalValue();
                                        switch (results.Id)
                                        {
                                            case SdxData.EPhysical.I_EVT_REACTION_FX:
                                            case SdxData.EPhysical.I_EVT_REACTION_MX:
                                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                                                value.Value = res1.Value.X;
                                                break;

                                            case SdxData.EPhysical.I_EVT_REACTION_FY:
                                            case SdxData.EPhysical.I_EVT_REACTION_MY:
                                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                                                value.Value = res1.Value.Y;
                                                break;

                                            case SdxData.EPhysical.I_EVT_REACTION_FZ:
                                            case SdxData.EPhysical.I_EVT_REACTION_MZ:
                                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                                            case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                                                value.Value = res1.Value.Z;
                                                break;
                                        }

                                        value.Point = nodeCoords;
                                        value.IdNode = idRef;
                                        value.IdRevit = 0;
                                        results.Add(value);

                                        SdxNode sdxNode = SdxNode.Create(null);
                                        sdxNode.IdRevit = 0;
                                        sdxNode.Id = idRef;
                                        sdxNode.IdRobot = 0;
                                        // Here IdRelative is the id of the result's own element
                                        // rather than a host.
                                        sdxNode.IdRelative = res1.ElementId.IntegerValue;
                                        sdxNode.Set(nodeCoords.X * SdxData.FeetToMeters, nodeCoords.Y * SdxData.FeetToMeters, nodeCoords.Z * SdxData.FeetToMeters);

                                        Add(sdxNode);
                                    }
                                }
                            }
                        }
                    }
                }

                // Bar-node results are single values at positions along bars. A conversion result
                // of 0 skips the section.
                LinearResultType barNodeResultType = ConvertBarNodeTypeResultsSdxToResBuilder(idPhysical);
                if (barNodeResultType != 0)
                {
                    IList<BarNodeResult> dataBarNode = resultsPackage.GetBarNodeResults(resultsPackage.ElementIds.ToList(), loadCases, new List<LinearResultType>() { barNodeResultType });
                    if (dataBarNode.Count > 0)
                    {
                        // Counts every bar-node result, including ones that end up adding no
                        // value.
                        int idrefin = 0;
                        haveResult = true;

                        double min = 0;
                        double max = 0;
                        // The min/max for this section come from a Project_Header helper rather
                        // than from the package's extremes call.
                        Project_Header.GetMinMaxValuesBarsNode(barNodeResultType, resultsPackage, idLoadCase, out min, out max);
                        SdxLoadCase sdxLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                        // Unlike the earlier sections, an existing extreme is widened here rather
                        // than kept. For example, a stored -3..4 and new values -1..6 give -3..6.
                        // The Measure range is only widened when the extreme is first created.
                        if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(sdxLC.Id))
                        {
                            SdxExtreme maxMinResult = Project_Header.Result[idPhysical].LoadCaseExtremes[sdxLC.Id];

                            maxMinResult.Max = Math.Max(maxMinResult.Max, max);
                            maxMinResult.MinValue = Math.Min(maxMinResult.MinValue, min);
                        }
                        else
                        {
                            SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                            SdxExtreme maxMinResult = SdxExtreme.Create(resInfo);
                            maxMinResult.IdLoadCase = sdxLC.Id;
                            maxMinResult.MinValue = min;
                            maxMinResult.Max = max;
                            resInfo.LoadCaseExtremes.Add(maxMinResult);
                            Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(
                                Project_Header.Measure[resInfo.MeasureType].MaxValue,
                                maxMinResult.Max);
                            Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(
                                Project_Header.Measure[resInfo.MeasureType].MinValue,
                                maxMinResult.MinValue);
                        }

                        foreach (BarNodeResult item in dataBarNode)
                        {
                            idrefin++;
                            Element elemLine = RevitDocument.GetElement(item.ElementId);
                            BuiltInCategory bic = (BuiltInCategory)elemLine.Category.Id.IntegerValue;
                            AnalyticalModel model;
                            if ((bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor || bic == BuiltInCategory.OST_StructuralFraming))
                            {
                                // For these four categories model is null, so no value is added,
                                // yet idRef still advances.
                                idRef++;
                                model = null;
                                id = elemLine.Id.IntegerValue;
                            }
                            else
                            {
                                model = elemLine.GetAnalyticalModel();

                                id = elemLine.Id.IntegerValue;
                            }

                            if (model != null)
                            {
                                IList<Curve> curve = model.GetCurves(AnalyticalCurveType.ActiveCurves);
                                if (curve.Count == 1)
                                {
                                    Curve xyz = model.GetCurve();
                                    XYZ point = null;
                                    double length = xyz.Length;
                                    double u = 0;
                                    // X is the position along the bar. It is normalized by length
                                    // * FeetToMeters and clamped to 0..1 like the graph points
                                    // above.
                                    u = item.X / (length * SdxData.FeetToMeters);
                                    if (u < 0)
                                        u = 0;
                                    if (u > 1)
                                        u = 1;
                                    point = xyz.Evaluate(u, true);

                                    SdxPhysicalValue value = new SdxPhysicalValue();
                                    value.Value = item.Value;
                                    value.ValueXYZ = new XYZ(0, 0, item.Value);
                                    // For type 1033, each value is numbered with the shared idRef,
                                    // carries IdRevit 0, and gets a matching SdxNode whose
                                    // IdRelative holds the element id. Other types number values
                                    // by idrefin and carry the element id directly.
                                    if ((int)barNodeResultType == 1033)
                                    {
                                        value.IdNode = idRef;
                                        value.IdRevit = 0;
                                    }
                                    else
                                    {
                                        value.IdNode = idrefin;
                                        value.IdRevit = id;
                                    }
                                    value.Point = point;
                                    results.Add(value);

                                    if ((int)barNodeResultType == 1033)
                                    {
                                        SdxNode sdxNode = SdxNode.Create(null);
                                        sdxNode.IdRevit = 0;
                                        sdxNode.Id = idRef;
                                        sdxNode.IdRobot = 0;
                                        sdxNode.IdRelative = id;
                                        // The node stores the evaluated curve point multiplied by
                                        // FeetToMeters.
                                        sdxNode.Set(point.X * SdxData.FeetToMeters, point.Y * SdxData.FeetToMeters, point.Z * SdxData.FeetToMeters);

                                        Add(sdxNode);
                                    }
                                }
                                else
                                {
                                    //Not supported
                                }
                            }
                        }
                    }
                }

                // Surface-node results are single values at given points. A conversion result of 0
                // skips this section.
                SurfaceResultType stype = ConvertSurfNodeTypeResultsSdxToResBuilder(idPhysical);
                if (stype != 0)
                {
                    IList<SurfaceNodeResult> dataSurfNode = resultsPackage.GetSurfaceNodeResults(resultsPackage.ElementIds.ToList(), loadCases, new List<SurfaceResultType>() { stype });
                    if (dataSurfNode.Count > 0)
                    {
                        // Counts surface nodes from 1, while idRef keeps advancing alongside it.
                        int idNode = 0;
                        haveResult = true;

                        double min = 0;
                        double max = 0;
                        Project_Header.GetMinMaxValuesSurfsNode(stype, resultsPackage, idLoadCase, out min, out max);
                        SdxLoadCase sdxLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                        if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(sdxLC.Id))
                        {
                            SdxExtreme maxMinResult = Project_Header.Result[idPhysical].LoadCaseExtremes[sdxLC.Id];

                            maxMinResult.Max = Math.Max(maxMinResult.Max, max);
                            maxMinResult.MinValue = Math.Min(maxMinResult.MinValue, min);
                        }
                        else
                        {
                            SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                            SdxExtreme maxMinResult = SdxExtreme.Create(resInfo);
                            maxMinResult.IdLoadCase = sdxLC.Id;
                            maxMinResult.MinValue = min;
                            maxMinResult.Max = max;
                            resInfo.LoadCaseExtremes.Add(maxMinResult);
                            Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(
                                Project_Header.Measure[resInfo.MeasureType].MaxValue,
                                maxMinResult.Max);
                            Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(
                                Project_Header.Measure[resInfo.MeasureType].MinValue,
                                maxMinResult.MinValue);
                        }

                        foreach (SurfaceNodeResult item in dataSurfNode)
                        {
                            idNode++;
                            int existRef1 = 0;

                            idRef++;
                            Element elem = RevitDocument.GetElement(item.ElementId);
                            BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
                            // existRef1 is the analytical model's GetElementId for Generic Model,
                            // foundation, foundation slab and structural floor elements. Plain
                            // floors use the element's own id, and any other category leaves it 0.
                            // It is used only as the node's IdRelative.
                            if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_Floors || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                            {
                                if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                                {
                                    existRef1 = (elem as AnalyticalModel).GetElementId().IntegerValue;
                                }
                                else
                                {
                                    existRef1 = elem.Id.IntegerValue;
                                }
                            }

                            SdxPhysicalValue value = new SdxPhysicalValue();
                            value.Value = item.Value;
                            value.ValueXYZ = new XYZ(0, 0, item.Value);
                            value.IdNode = idNode;
                            value.IdRevit = 0;
                            // Package coordinates are divided by FeetToMeters to get value.Point
                            // in the same coordinates the curve branches use.
                            XYZ point = new XYZ(item.X / SdxData.FeetToMeters, item.Y / SdxData.FeetToMeters, item.Z / SdxData.FeetToMeters);
                            value.Point = point;
                            results.Add(value);

                            // Only the USurf type creates SdxNode objects. Other surface types add
                            // values alone.
                            if (stype == SurfaceResultType.USurf)
                            {
                                SdxNode sdxNode = SdxNode.Create(null);
                                sdxNode.IdRevit = 0;
                                sdxNode.Id = idNode;
                                sdxNode.IdRobot = 0;
                                sdxNode.IdRelative = existRef1;
                                // The node takes the original coordinates, which are already
                                // in metres, as in the other branches.
                                sdxNode.Set(item.X, item.Y, item.Z);

                                Add(sdxNode);
                            }
                        }
                    }
                }

                // Generic surface results are queried by physicalName, like the generic bar query.
                // Either this branch or the typed surface branch runs, never both.
                if (results.Id == SdxData.EPhysical.I_RES_OTHER_SURF)
                {
                    IList<SurfaceGraph> dataSurf = resultsPackage.GetSurfaceGraphs(resultsPackage.ElementIds.ToList(), loadCases, new List<string>() { physicalName }, new SurfaceGraphParameters(UnitsSystem.Imperial));
                    if (dataSurf.Count > 0)
                    {
                        // This branch records no extreme; only the points are collected.
                        haveResult = true;
                        idRef = 0;
                        foreach (SurfaceGraph item in dataSurf)
                        {
                            Element elemSurface = RevitDocument.GetElement(item.ElementId);
                            BuiltInCategory bic = (BuiltInCategory)elemSurface.Category.Id.IntegerValue;
                            // id is only assigned for the listed surface categories. A surface of
                            // another category keeps the id from the previous element or section.
                            if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_Floors || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                            {
                                if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                                {
                                    id = (elemSurface as AnalyticalModel).GetElementId().IntegerValue;
                                }
                                else
                                {
                                    id = elemSurface.Id.IntegerValue;
                                }
                            }

                            // Only the X axis of the surface's local coordinate system is copied,
                            // component by component, into Project_Header.Element[id]. That
                            // element must already exist under this id.
                            Project_Header.Element[id].Lcs.BasisX.X = item.LocalCoordinateSystem.BasisX.X;
                            Project_Header.Element[id].Lcs.BasisX.Y = item.LocalCoordinateSystem.BasisX.Y;
                            Project_Header.Element[id].Lcs.BasisX.Z = item.LocalCoordinateSystem.BasisX.Z;
                            // idRef restarts for each surface, so IdNode runs 1..n within each
                            // element, and a point is identified by IdRevit together with IdNode.
                            idRef = 0;
                            for (int i = 0; i < item.Points.Count; i++)
                            {
                                idRef++;
                                SdxPhysicalValue value = new SdxPhysicalValue();
                                value.Value = item.Values[i];
                                value.ValueXYZ = new XYZ(0, 0, item.Values[i]);
                                value.IdNode = idRef;
                                value.IdRevit = id;
                                // Points are converted from package coordinates by dividing by
                                // FeetToMeters, as in the surface-node section.
                                XYZ point = new XYZ(item.Points[i].X / SdxData.FeetToMeters, item.Points[i].Y / SdxData.FeetToMeters, item.Points[i].Z / SdxData.FeetToMeters);
                                value.Point = point;
                                results.Add(value);
                            }
                        }
                    }
                }
                else
                {
                    // A SurfaceResultType for idPhysical selects surface graphs. Without one, the
                    // surface-line query further down is tried instead.
                    SurfaceResultType surfaceResultType = ConvertSurfTypeResultsSdxToResBuilder(idPhysical);
                    if (surfaceResultType != 0)
                    {
                        idRef = 0;
                        List<SurfaceResultType> list1 = new List<SurfaceResultType>();
                        list1.Add(surfaceResultType);
                        IList<SurfaceGraph> data = resultsPackage.GetSurfaceGraphs(resultsPackage.ElementIds.ToList(), loadCases, list1, new SurfaceGraphParameters(UnitsSystem.Imperial));
                        if (data.Count > 0)
                        {
                            haveResult = true;

                            SdxLoadCase sdxLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                            if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(sdxLC.Id))
                            {
                            }
                            else
                            {
                                double min = 0;
                                double max = 0;
                                resultsPackage.GetSurfaceGraphsExtremes(loadCases, list1, out min, out max);
                                // list1 holds exactly one type. Codes 20 to 24 are divided by
                                // 1,000,000 here and per value below, while ValueXYZ keeps the raw
                                // number.
                                if ((int)list1[0] >= 20 && (int)list1[0] <= 24)//conical stress
                                {
                                    min = min / 1000000;
                                    max = max / 1000000;
                                }
                                SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                                SdxExtreme maxMinResult = SdxExtreme.Create(resInfo);
                                maxMinResult.IdLoadCase = sdxLC.Id;
                                maxMinResult.MinValue = min;
                                maxMinResult.Max = max;
                                resInfo.LoadCaseExtremes.Add(maxMinResult);
                                Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(
                                    Project_Header.Measure[resInfo.MeasureType].MaxValue,
                                    maxMinResult.Max);
                                Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(
                                    Project_Header.Measure[resInfo.MeasureType].MinValue,
                                    maxMinResult.MinValue);
                            }

                            foreach (SurfaceGraph item in data)
                            {
                                Element elemSurface = RevitDocument.GetElement(item.ElementId);
                                BuiltInCategory bic = (BuiltInCategory)elemSurface.Category.Id.IntegerValue;
                                if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_Floors || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                                {
                                    if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                                    {
                                        // Same id rule as the generic surface branch. Other
                                        // categories keep the previous id.
                                        id = (elemSurface as AnalyticalModel).GetElementId().IntegerValue;
                                    }
                                    else
                                    {
                                        id = elemSurface.Id.IntegerValue;
                                    }
                                }

                                // Again only BasisX is copied, so the header element for id must
                                // exist before this loop runs.
                                Project_Header.Element[id].Lcs.BasisX.X = item.LocalCoordinateSystem.BasisX.X;
                                Project_Header.Element[id].Lcs.BasisX.Y = item.LocalCoordinateSystem.BasisX.Y;
                                Project_Header.Element[id].Lcs.BasisX.Z = item.LocalCoordinateSystem.BasisX.Z;
                                idRef = 0;
                                for (int i = 0; i < item.Points.Count; i++)
                                {
                                    idRef++;
                                    SdxPhysicalValue value = new SdxPhysicalValue();
                                    if ((int)list1[0] >= 20 && (int)list1[0] <= 24)
                                        value.Value = item.Values[i] / 1000000;
                                    else
                                        value.Value = item.Values[i];
                                    value.ValueXYZ = new XYZ(0, 0, item.Values[i]);
                                    value.IdNode = idRef;
                                    value.IdRevit = id;
                                    XYZ point = new XYZ(item.Points[i].X / SdxData.FeetToMeters, item.Points[i].Y / SdxData.FeetToMeters, item.Points[i].Z / SdxData.FeetToMeters);
                                    value.Point = point;
                                    results.Add(value);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Surface line graphs are the last fallback, tried only when idPhysical
                        // maps to no surface graph type.
                        SurfaceResultType surfaceLineTypeResultsSdxToResBuilder = ConvertLineSurfTypeResultsSdxToResBuilder(idPhysical);
                        if (surfaceLineTypeResultsSdxToResBuilder != 0)
                        {
                            IList<SurfaceLineGraph> dataSline = null;
                            // A failing query shows its stack trace in a message box and leaves
                            // dataSline null. The null check below then skips the section instead
                            // of aborting the handler.
                            try
                            {
                                dataSline = resultsPackage.GetSurfaceLineGraphs(resultsPackage.ElementIds.ToList(), loadCases, new List<SurfaceResultType>() { surfaceLineTypeResultsSdxToResBuilder });
                            }
                            catch (Exception ex)
                            {
                                System.Windows.Forms.MessageBox.Show(ex.StackTrace.ToString());
                            }

                            if (dataSline != null && dataSline.Count > 0)
                            {
                                haveResult = true;

                                SdxLoadCase sdxLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                                if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(sdxLC.Id))
                                {
                                    // When an extreme already exists, only Angle results widen it
                                    // with the newly read extremes; other types keep the stored
                                    // one. The Measure range is not touched on this path.
                                    if (surfaceLineTypeResultsSdxToResBuilder == SurfaceResultType.Angle)
                                    {
                                        double min = 0;
                                        double max = 0;
                                        resultsPackage.GetSurfaceLineGraphsExtremes(loadCases, new List<SurfaceResultType>() { surfaceLineTypeResultsSdxToResBuilder }, out min, out max);

                                        SdxExtreme maxMinResult = Project_Header.Result[idPhysical].LoadCaseExtremes[sdxLC.Id];

                                        maxMinResult.Max = Math.Max(max, maxMinResult.Max);
                                        maxMinResult.MinValue = Math.Min(min, maxMinResult.MinValue);
                                    }
                                }
                                else
                                {
                                    // First extreme for this load case: it is created from the
                                    // package's extremes and widens the measure-type range, as in
                                    // the other sections.
                                    double min = 0;
                                    double max = 0;
                                    resultsPackage.GetSurfaceLineGraphsExtremes(loadCases, new List<SurfaceResultType>() { surfaceLineTypeResultsSdxToResBuilder }, out min, out max);
                                    SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                                    SdxExtreme maxMinResult = SdxExtreme.Create(resInfo);
                                    maxMinResult.IdLoadCase = sdxLC.Id;
                                    maxMinResult.MinValue = min;
                                    maxMinResult.Max = max;
                                    resInfo.LoadCaseExtremes.Add(maxMinResult);
                                    Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(
                                        Project_Header.Measure[resInfo.MeasureType].MaxValue,
                                        maxMinResult.Max);
                                    Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(
                                        Project_Header.Measure[resInfo.MeasureType].MinValue,
                                        maxMinResult.MinValue);
                                }

                                foreach (SurfaceLineGraph item in dataSline)
                                {
                                    Element elemSurface = RevitDocument.GetElement(item.ElementId);
                                    BuiltInCategory bic = (BuiltInCategory)elemSurface.Category.Id.IntegerValue;
                                    if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_Floors || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                                    {
                                        if (bic == BuiltInCategory.OST_GenericModel || bic == BuiltInCategory.OST_StructuralFoundation || bic == BuiltInCategory.OST_FoundationSlabs || bic == BuiltInCategory.OST_StructuralFloor)
                                        {
                                            id = (elemSurface as AnalyticalModel).GetElementId().IntegerValue;
                                        }
                                        else
                                        {
                                            id = elemSurface.Id.IntegerValue;
                                        }
                                    }

                                    // idRef restarts per line graph, so IdNode numbering follows
                                    // the same per-element scheme as the surface graphs.
                                    idRef = 0;
                                    for (int j = 0; j < item.Points.Count; j++)
                                    {
                                        idRef++;
                                        SdxPhysicalValue value = new SdxPhysicalValue();
                                        value.Value = item.Values[j];
                                        value.ValueXYZ = new XYZ(0, 0, item.Values[j]);
                                        value.IdRevit = id;
                                        value.IdNode = idRef;
                                        XYZ point = new XYZ(item.Points[j].X / SdxData.FeetToMeters, item.Points[j].Y / SdxData.FeetToMeters, item.Points[j].Z / SdxData.FeetToMeters);
                                        value.Point = point;
                                        results.Add(value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The shared visualizer map is written under syncVisualizerRegularData, so any other
            // code locking the same object sees either the map before or after this add.
            if (haveResult)
            {
                lock (syncVisualizerRegularData)
                {
                    // The three generic kinds are keyed by idPhysical, since many codes share each
                    // of them. Every other kind is keyed by its enum value, which equals
                    // idPhysical for codes below 4000.
                    switch (results.Id)
                    {
                        case SdxData.EPhysical.I_RES_OTHER_NODE:
                        case SdxData.EPhysical.I_RES_OTHER_BAR:
                        case SdxData.EPhysical.I_RES_OTHER_SURF:
                            Visualizer_ResultRegularData.Add(idPhysical, results); break;
                        default:
                            Visualizer_ResultRegularData.Add((int)results.Id, results); break;
                    }
                }
            }
            else
            {
                // Once Visualizer_IsShowNoResultMessage is set, later calls that find no results
                // report nothing, so the error naming the analysis appears only once.
                if (!Visualizer_IsShowNoResultMessage)
                {
                    HandleError(string.Format(Resources.PARSER_ERROR_ResultsIdsNullOrEmpty, resultsPackage.AnalysisName));
                    Visualizer_IsShowNoResultMessage = true;
                }
            }

            // Detaches this handler from the callback's OnCompleting, so later completions of the
            // same callback do not run it again.
            progressCallback.OnCompleting -= Downloader_OnCompleting_ResultRegular;
        }
    }
}
