/*
 * Turns a downloaded results package into one complementary result set for the visualizer, for a
 * single load case and a single physical result id. It queries up to five kinds of envelope from
 * the package: bar diagrams, support nodes, bar nodes, surface nodes and surface diagrams, each
 * only when the id maps to that kind. Every branch that gets envelopes records a per-load-case
 * extreme in Project_Header and appends located values to one SdxPhysical; the node branches also
 * add SdxNode objects through Add. The branches share the envelope type, the node counter idNodeBC
 * and idRevit. At the end the set is published under a lock, or a one-time no-result error is
 * raised, and the handler detaches itself from the progress callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

using ResultsExplorer.Explorer;
using ResultsExplorer.Avf;
using ResultsExplorer.Sdx;
using ResultsExplorer.Dialog;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable
    {
        /// <summary>
        /// Completion handler for one package download. packageName selects the package in the
        /// document's remote results. Whenever a branch finds envelopes, idLoadCase must match
        /// exactly one entry of Project_Header.LoadCase, because each branch looks it up with
        /// Single, which throws on zero or several matches. idPhysical is both the key into
        /// Project_Header.Result and the source of the physical id; physicalName is not read here.
        /// Results are handed over through Visualizer_ResultComplementaryData rather than returned.
        /// </summary>
        protected virtual void Downloader_OnCompleting_ResultComplementary(DialogProgressCallbackManager.Callback progressCallback,
            Guid packageName,
            ElementId idLoadCase = null,
            int idPhysical = 0,
            string physicalName = null)
        {
            // Set by any branch whose query returns at least one envelope; at the end it decides
            // between publishing the data and reporting that nothing was found.
            bool found = false;
            // Single accumulator for the values of every branch, so one call can mix values from
            // several result families if the id maps to more than one.
            SdxPhysical physical = SdxPhysical.Create();

            // The package and its descriptor are both looked up by the same Guid.
            RemoteResultsAccess resultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
            ResultsPackage resultsPackage = resultsAccess.GetResultsPackage(packageName);
            ResultsPackageDescriptor resDescrip = resultsAccess.GetResultsPackageDescriptor(packageName);

            // An existing package is reused; otherwise one is created from its descriptor. With
            // neither, the method returns at once, before the unsubscribe at the end, so this
            // handler stays attached to the callback.
            if (resultsPackage == null)
            {
                if (resDescrip == null)
                    return;

                if (resDescrip != null)
                    resultsPackage = resultsAccess.CreateResultsPackage(resDescrip);
            }

            // Every package query below takes a list of load cases; here it holds only the
            // requested case, so each query returns envelopes for that case alone.
            List<ElementId> listLC = new List<ElementId> { idLoadCase };

            // Ids below 5000 are cast straight to the enum. Any larger id, for example 5003, is
            // stored as I_RES_OTHER_BAR, so such ids share one physical id and one key in the
            // published data. idPhysical itself, not physical.Id, still drives the converters and
            // the Project_Header.Result lookups.
            if (idPhysical < 5000)
                physical.Id = (SdxData.EPhysical)idPhysical;
            else
                physical.Id = SdxData.EPhysical.I_RES_OTHER_BAR;
            physical.IdLoadCase = idLoadCase;
            

            // Derived from the physical id, the envelope type chooses the side of every envelope
            // read later: bottom points or the max value when it is I_ENV_BOTTOM, and top points
            // or the min value otherwise.
            SdxData.EEnvelopeType envType = SdxData.GetEnvelopeTypeFromPhysical(physical.Id);
            
            LineGraphParameters graphParams = new LineGraphParameters(UnitsSystem.Metric);
            // Shared across all branches and reassigned per envelope. It starts at -1, and an
            // envelope whose category sets nothing keeps the value left by an earlier one.
            int idRevit = -1;
            List<LinearResultType> linearResultTypes = new List<LinearResultType>();
            // Each converter returns its I_No...Result sentinel when idPhysical has no counterpart
            // in that result family, and the matching branch is then skipped entirely.
            LinearResultType resBuilderType = ConvertBarTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            linearResultTypes.Add(resBuilderType);
            if (resBuilderType != LinearResultType.I_NoLinearResult)
            {
                // Asks for envelopes of every element in the package, for the one load case and
                // the one linear result type.
                var lineGraphEnvelopes = resultsPackage.GetLineGraphsEnvelopes(resultsPackage.ElementIds.ToList(), listLC, linearResultTypes);
                if (lineGraphEnvelopes.Count > 0)
                {
                    found = true;
                    var physicLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    // Only the first branch to meet this load case for this result creates its
                    // extreme. When one already exists, this branch leaves it and the measure
                    // range as they are.
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(physicLC.Id))
                    {
                    }
                    else
                    {
                        double minValue = 0;
                        double maxValue = 0;
                        // The helper computes min and max over the package for this envelope type
                        // and result type.
                        Project_Header.GetMinMaxValuesBarsEnvelope(envType, resBuilderType, resultsPackage, idLoadCase, out minValue, out maxValue);
                        // Result type codes 1015 to 1023 inclusive are scaled by 1e-06, so a code
                        // of 1018 with a max of 2,500,000 stores 2.5. The same range is tested
                        // again per point below, so extremes and plotted values use the same
                        // scale.
                        if ((int)linearResultTypes[0] >= 1015 && (int)linearResultTypes[0] <= 1023)
                        {
                            minValue *= 1e-06;
                            maxValue *= 1e-06;
                        }
                        SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                        // The new extreme is filled in and added to the result info's
                        // LoadCaseExtremes, which is keyed by load case id, as the Keys checks and
                        // the indexer in later branches show.
                        SdxExtreme extreme = SdxExtreme.Create(resInfo);
                        extreme.IdLoadCase = physicLC.Id;
                        extreme.MinValue = minValue;
                        extreme.Max = maxValue;
                        resInfo.LoadCaseExtremes.Add(extreme);
                        // The measure's range only grows: a stored range of -1..4 meeting new
                        // values -3..2 becomes -3..4.
                        Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(Project_Header.Measure[resInfo.MeasureType].MaxValue, maxValue);
                        Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(Project_Header.Measure[resInfo.MeasureType].MinValue, minValue);
                    }

                    // Point numbering restarts at 1 for every element's envelope, because idNode
                    // is reset after each graph.
                    int idNode = 0;
                    foreach (LineGraphEnvelope graph in lineGraphEnvelopes)
                    {
                        // Only framing members and their analytical counterparts are plotted;
                        // envelopes owned by any other category add nothing.
                        Element owner = RevitDocument.GetElement(graph.ElementId);
                        BuiltInCategory cat = (BuiltInCategory)owner.Category.Id.IntegerValue;
                        switch (cat)
                        {
                            case BuiltInCategory.OST_ColumnAnalytical:
                            case BuiltInCategory.OST_BraceAnalytical:
                            case BuiltInCategory.OST_BeamAnalytical:
                            case BuiltInCategory.OST_StructuralColumns:
                            case BuiltInCategory.OST_StructuralFraming:
                                {
                                    AnalyticalModel analytical = null;
                                    // Analytical categories are already the analytical model and
                                    // report the id of the element they belong to, while physical
                                    // members supply their analytical model and use their own id.
                                    if (cat == BuiltInCategory.OST_BeamAnalytical || cat == BuiltInCategory.OST_ColumnAnalytical || cat == BuiltInCategory.OST_BraceAnalytical)
                                    {
                                        analytical = owner as AnalyticalModel;
                                        idRevit = analytical.GetElementId().IntegerValue;
                                    }
                                    else
                                    {
                                        analytical = owner.GetAnalyticalModel() as AnalyticalModel;
                                        idRevit = owner.Id.IntegerValue;
                                    }

                                    if (analytical != null)
                                    {
                                        // Only members whose active analytical geometry is a
                                        // single curve are sampled; members with several curves
                                        // add no values.
                                        IList<Curve> curves = analytical.GetCurves(AnalyticalCurveType.ActiveCurves);
                                        if (curves.Count == 1)
                                        {
                                            Curve curve = analytical.GetCurve();
                                            XYZ p0 = curve.GetEndPoint(0);
                                            XYZ p = null;
                                            double lengthCurve = curve.Length;

                                            double pUV = 0;
                                            double X, Y, Z;
                                            // Bottom or top points are chosen by the envelope
                                            // type. Each UV holds the position along the member in
                                            // U and the result value in V.
                                            var points = ((envType == SdxData.EEnvelopeType.I_ENV_BOTTOM) ? graph.BottomPoints : graph.TopPoints);
                                            foreach (UV uv in points)
                                            {
                                                ++idNode;
                                                // U becomes a normalised curve parameter by dividing
                                                // it by the curve length scaled with
                                                // SdxData.FeetToMeters, then clamping to 0..1. With
                                                // a scaled length of 6, U = 3 gives 0.5, the
                                                // midpoint, and U = 7.5 gives 1.25, clamped to 1,
                                                // the end point.
                                                pUV = (uv.U / (lengthCurve * SdxData.FeetToMeters));
                                                if (pUV < 0) pUV = 0;
                                                if (pUV > 1) pUV = 1;
                                                // Passing true makes Evaluate read the parameter as
                                                // normalised, so the point comes back in the
                                                // document's own coordinates and is stored as is.
                                                p = curve.Evaluate(pUV, true);
                                                X = p.X * SdxData.FeetToMeters;
                                                Y = p.Y * SdxData.FeetToMeters;
                                                Z = p.Z * SdxData.FeetToMeters;

                                                SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                                                // This is the same 1015..1023 scaling as for the
                                                // extremes. ValueXYZ below takes uv.V as read,
                                                // without that scaling.
                                                if ((int)resBuilderType >= 1015 && (int)resBuilderType <= 1023)
                                                {
                                                    physicalValue.Value = uv.V * 1e-06;
                                                }
                                                else
                                                {
                                                    physicalValue.Value = uv.V;
                                                }
                                                physicalValue.ValueXYZ = new XYZ(0, 0, uv.V);

                                                physicalValue.IdNode = idNode;
                                                physicalValue.IdRevit = idRevit;
                                                XYZ ptutil = new XYZ(X, Y, Z);
                                                physicalValue.Point = p;

                                                // Each sampled point adds one value, tagged with its
                                                // per-element node number and the owning element's
                                                // id.
                                                physical.Add(physicalValue);
                                            }
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        // Reset here so the next element's points start again from 1. For two
                        // members with 3 and 2 points, the ids run 1, 2, 3 and then 1, 2.
                        idNode = 0;
                    }
                }
            }

            // Node counter shared by the support, bar-node and surface-node branches. It is not
            // reset between them, so a later branch continues from where an earlier one stopped;
            // four support values leave the next branch starting at 5.
            int idNodeBC = 0;
            NodeResultType resBuilderTypeNodeResType = ConvertNodeTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            // This branch runs independently of the line graph branch, so both can add values to
            // physical in one call.
            if (resBuilderTypeNodeResType != NodeResultType.I_NoNodeResult)
            {
                // Node envelopes carry one XYZ for the bottom side and one for the top side; the
                // switches below pick the component from the physical id.
                var nodeGraphEnvelopes = resultsPackage.GetNodeResultsEnvelope(resultsPackage.ElementIds.ToList(), listLC, resBuilderTypeNodeResType);
                if (nodeGraphEnvelopes.Count > 0)
                {
                    found = true;
                    var physicLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(physicLC.Id))
                    {
                    }
                    else
                    {
                        XYZ valMin = new XYZ();
                        XYZ valMax = new XYZ();
                        // Here the helper returns min and max as vectors, and the switch keeps the
                        // component that matches the id: X for FX, MX, UX and RX, with Y and Z
                        // handled likewise. Ids without a BOTTOM or TOP suffix, and any other id,
                        // fall to the default, and the extreme is added with whatever
                        // SdxExtreme.Create gave it.
                        Project_Header.GetMinMaxValuesReactionsEnvelope(resBuilderTypeNodeResType, envType, resultsPackage, idLoadCase, out valMin, out valMax);

                        SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resInfo);
                        extreme.IdLoadCase = physicLC.Id;

                        switch (physical.Id)
                        {
                            case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                            case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                                extreme.MinValue = valMin.X;
                                extreme.Max = valMax.X;
                                break;
                            case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                            case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                                extreme.MinValue = valMin.Y;
                                extreme.Max = valMax.Y;
                                break;
                            case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                            case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                                extreme.MinValue = valMin.Z;
                                extreme.Max = valMax.Z;
                                break;
                            case SdxData.EPhysical.I_EVT_REACTION_FY:
                            case SdxData.EPhysical.I_EVT_REACTION_FZ:
                            case SdxData.EPhysical.I_EVT_REACTION_MX:
                            case SdxData.EPhysical.I_EVT_REACTION_MY:
                            case SdxData.EPhysical.I_EVT_REACTION_MZ:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                            default:
                                break;
                        }

                        resInfo.LoadCaseExtremes.Add(extreme);
                        // The measure range is widened from the extreme just chosen, so it follows
                        // the selected component.
                        Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(Project_Header.Measure[resInfo.MeasureType].MaxValue, extreme.Max);
                        Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(Project_Header.Measure[resInfo.MeasureType].MinValue, extreme.MinValue);
                    }

                    foreach (NodeResultEnvelope graph in nodeGraphEnvelopes)
                    {
                        // The counter advances before the owner is checked, so envelopes of other
                        // owners leave gaps in the numbering.
                        ++idNodeBC;
                        Element owner = RevitDocument.GetElement(graph.ElementId);
                        // Supports are placed at their own point. Their host's id, or 0 without a
                        // host, becomes the node's relative id.
                        if (owner is BoundaryConditions)
                        {
                            int idHost = 0;
                            BoundaryConditions bc = owner as BoundaryConditions;
                            XYZ xyzPos = new XYZ(bc.Point.X, bc.Point.Y, bc.Point.Z);

                            if (bc.HostElement != null)
                            {
                                idHost = bc.HostElement.GetElementId().IntegerValue;
                            }

                            SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                            // The component rule matches the extreme's, but each suffixed id now
                            // reads the bottom or top vector explicitly; unmatched ids leave Value
                            // at its default.
                            switch (physical.Id)
                            {
                                //BOTTOM TO TOP HOSTED
                                case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                                case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                                    physicalValue.Value = graph.BottomValue.X;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                                case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                                    physicalValue.Value = graph.TopValue.X;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                                case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                                    physicalValue.Value = graph.BottomValue.Y;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                                case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                                    physicalValue.Value = graph.TopValue.Y;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                                case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                                    physicalValue.Value = graph.BottomValue.Z;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                                case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                                    physicalValue.Value = graph.TopValue.Z;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FY:
                                case SdxData.EPhysical.I_EVT_REACTION_FZ:
                                case SdxData.EPhysical.I_EVT_REACTION_MX:
                                case SdxData.EPhysical.I_EVT_REACTION_MY:
                                case SdxData.EPhysical.I_EVT_REACTION_MZ:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                                default:
                                    break;
                            }

                            // The value sits at the support point in document coordinates, while
                            // the node below gets the same point multiplied by
                            // SdxData.FeetToMeters.
                            physicalValue.Point = xyzPos;
                            physicalValue.IdNode = idNodeBC;
                            physicalValue.IdRevit = 0; ///Element is in node-wise not in an element;
                            physical.Add(physicalValue);
                            
                            // Each support also becomes an SdxNode with the same number as its
                            // value, so values and nodes can be matched through idNodeBC.
                            SdxNode node = SdxNode.Create(null);
                            node.IdRevit = 0;
                            node.Id = idNodeBC;
                            node.IdRobot = 0;
                            node.IdRelative = idHost;
                            node.Set(xyzPos.X * SdxData.FeetToMeters, xyzPos.Y * SdxData.FeetToMeters, xyzPos.Z * SdxData.FeetToMeters);
                            Add(node);
                        }
                        else if ((BuiltInCategory)owner.Category.Id.IntegerValue == BuiltInCategory.OST_StructuralFoundation)
                        {
                            AnalyticalModel analytical = owner.GetAnalyticalModel() as AnalyticalModel;
                            if (analytical.IsSinglePoint())
                            {
                                XYZ xyzPL = analytical.GetPoint();

                                SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                                switch (physical.Id)
                                {
                                    //BOTTOM TO TOP HOSTED
                                    case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                                        physicalValue.Value = graph.BottomValue.X;
                                        break;
                                    case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                                    case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                                        physicalValue.Value = graph.TopValue.X;
                                        break;
                                    case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                                        physicalValue.Value = graph.BottomValue.Y;
                                        break;
                                    case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                                    case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                                        physicalValue.Value = graph.TopValue.Y;
                                        break;
                                    case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                                        physicalValue.Value = graph.BottomValue.Z;
                                        break;
                                    case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                                    case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                                        physicalValue.Value = graph.TopValue.Z;
                                        break;
                                    case SdxData.EPhysical.I_EVT_REACTION_FY:
                                    case SdxData.EPhysical.I_EVT_REACTION_FZ:
                                    case SdxData.EPhysical.I_EVT_REACTION_MX:
                                    case SdxData.EPhysical.I_EVT_REACTION_MY:
                                    case SdxData.EPhysical.I_EVT_REACTION_MZ:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                                    case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                                    default:
                                        break;
                                }

                                physicalValue.Point = xyzPL;
                                physicalValue.IdNode = idNodeBC;
                                physicalValue.IdRevit = 0; ///Element is in node-wise not in an element;
                                physical.Add(physicalValue);

                                SdxNode node = SdxNode.Create(null);
                                node.IdRevit = 0;
                                node.Id = idNodeBC;
                                node.IdRobot = 0;
                                node.IdRelative = graph.ElementId.IntegerValue;
                                node.Set(xyzPL.X * SdxData.FeetToMeters, xyzPL.Y * SdxData.FeetToMeters, xyzPL.Z * SdxData.FeetToMeters);
                                Add(node);
                            }
                        }
                    }
                }
            }

            // Bar-node envelopes give one min and one max per position along a member, placed on
            // the member curve like the line graph points.
            LinearResultType resBuilderTypeBarNodeResType = ConvertBarNodeTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            if (resBuilderTypeBarNodeResType != LinearResultType.I_NoLinearResult)
            {
                var linearGraphEnvelopes = resultsPackage.GetBarNodeResultsEnvelopes(resultsPackage.ElementIds.ToList(), listLC, new List<LinearResultType> { resBuilderTypeBarNodeResType });
                if (linearGraphEnvelopes.Count > 0)
                {
                    found = true;
                    double minValue = 0.0, maxValue = 0.0;
                    
                    // Unlike the line graph branch, min and max are computed before the load-case
                    // check, because an existing extreme is widened with them.
                    Project_Header.GetMinMaxValuesBarsNode(resBuilderTypeBarNodeResType, resultsPackage, idLoadCase, out minValue, out maxValue);

                    SdxLoadCase physicLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    // An existing extreme for this load case is widened in place, so -3..5 merged
                    // with -4..2 gives -4..5. The measure range is widened only when a new extreme
                    // is created.
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(physicLC.Id))
                    {
                        SdxExtreme extreme = Project_Header.Result[idPhysical].LoadCaseExtremes[physicLC.Id];
                        extreme.Max = Math.Max(extreme.Max, maxValue);
                        extreme.MinValue = Math.Min(extreme.MinValue, minValue);
                    }
                    else
                    {
                        SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resInfo);
                        extreme.IdLoadCase = physicLC.Id;
                        extreme.MinValue = minValue;
                        extreme.Max = maxValue;
                        resInfo.LoadCaseExtremes.Add(extreme);
                        Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(Project_Header.Measure[resInfo.MeasureType].MaxValue, maxValue);
                        Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(Project_Header.Measure[resInfo.MeasureType].MinValue, minValue);
                    }

                    foreach (BarNodeResultEnvelope graph in linearGraphEnvelopes)
                    {
                        // The number is taken from the shared counter before the category check,
                        // so skipped owners still use one up.
                        ++idNodeBC;
                        Element owner = RevitDocument.GetElement(graph.ElementId);
                        BuiltInCategory cat = (BuiltInCategory)owner.Category.Id.IntegerValue;
                        switch (cat)
                        {
                            case BuiltInCategory.OST_ColumnAnalytical:
                            case BuiltInCategory.OST_BraceAnalytical:
                            case BuiltInCategory.OST_BeamAnalytical:
                            case BuiltInCategory.OST_StructuralColumns:
                            case BuiltInCategory.OST_StructuralFraming:
                                {
                                    AnalyticalModel analytical = null;
                                    if (cat == BuiltInCategory.OST_BeamAnalytical || cat == BuiltInCategory.OST_ColumnAnalytical || cat == BuiltInCategory.OST_BraceAnalytical)
                                    {
                                        analytical = owner as AnalyticalModel;
                                        idRevit = analytical.GetElementId().IntegerValue;
                                    }
                                    else
                                    {
                                        analytical = owner.GetAnalyticalModel() as AnalyticalModel;
                                        idRevit = owner.Id.IntegerValue;
                                    }

                                    if (analytical != null)
                                    {
                                        IList<Curve> curves = analytical.GetCurves(AnalyticalCurveType.ActiveCurves);
                                        if (curves.Count == 1)
                                        {
                                            Curve curve = analytical.GetCurve();
                                            XYZ p0 = curve.GetEndPoint(0);
                                            XYZ p = null;
                                            double lengthCurve = curve.Length;

                                            double pUV = 0;

                                            // graph.X becomes a normalised parameter with the same
                                            // scaling and 0..1 clamp as the line graph points.
                                            pUV = (graph.X / (lengthCurve * SdxData.FeetToMeters));
                                            if (pUV < 0) pUV = 0;
                                            if (pUV > 1) pUV = 1;
                                            p = curve.Evaluate(pUV, true);

                                            SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                                            // The max is taken for a bottom envelope and the min
                                            // otherwise; no 1e-06 scaling applies in this branch.
                                            physicalValue.Value = ((envType == SdxData.EEnvelopeType.I_ENV_BOTTOM) ? graph.MaxValue : graph.MinValue);
                                            physicalValue.ValueXYZ = new XYZ(0, 0, physicalValue.Value);

                                            physicalValue.IdNode = idNodeBC;
                                            physicalValue.IdRevit = 0; ///Element is in node-wise not in an element;
                                            physicalValue.Point = p;
                                            physical.Add(physicalValue);

                                            SdxNode node = SdxNode.Create(null);
                                            node.IdRevit = 0;
                                            node.Id = idNodeBC;
                                            node.IdRobot = 0;
                                            // The node is tied to the member through idRevit, set
                                            // above for this envelope, while the value's own
                                            // IdRevit stays 0.
                                            node.IdRelative = idRevit;
                                            // Node coordinates are the evaluated point multiplied
                                            // by SdxData.FeetToMeters, the same conversion as for
                                            // supports.
                                            node.Set(p.X * SdxData.FeetToMeters, p.Y * SdxData.FeetToMeters, p.Z * SdxData.FeetToMeters);
                                            Add(node);
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // Surface-node envelopes already carry their own coordinates, so no curve evaluation
            // is needed here.
            SurfaceResultType resBuilderTypeSurfNodeResType = ConvertSurfNodeTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            if (resBuilderTypeSurfNodeResType != SurfaceResultType.I_NoSurfaceResult)
            {
                var surfaceNodeGraphEnvelopes = resultsPackage.GetSurfaceNodeResultsEnvelope(resultsPackage.ElementIds.ToList(), listLC, new List<SurfaceResultType> { resBuilderTypeSurfNodeResType });
                if (surfaceNodeGraphEnvelopes.Count > 0)
                {
                    found = true;
                    double minValue = 0.0, maxValue = 0.0;
                    
                    // Computed before the load-case check for the same widening reason as in the
                    // bar-node branch.
                    Project_Header.GetMinMaxValuesSurfsNode(resBuilderTypeSurfNodeResType, resultsPackage, idLoadCase, out minValue, out maxValue);

                    SdxLoadCase physicLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    // Same rule as the bar-node branch: an existing extreme is widened in place,
                    // and only a newly created one also widens the measure range.
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(physicLC.Id))
                    {
                        SdxExtreme extreme = Project_Header.Result[idPhysical].LoadCaseExtremes[physicLC.Id];
                        extreme.Max = Math.Max(extreme.Max, maxValue);
                        extreme.MinValue = Math.Min(extreme.MinValue, minValue);
                    }
                    else
                    {
                        SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resInfo);
                        extreme.IdLoadCase = physicLC.Id;
                        extreme.MinValue = minValue;
                        extreme.Max = maxValue;
                        resInfo.LoadCaseExtremes.Add(extreme);
                        Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(Project_Header.Measure[resInfo.MeasureType].MaxValue, maxValue);
                        Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(Project_Header.Measure[resInfo.MeasureType].MinValue, minValue);
                    }

                    foreach (SurfaceNodeResultEnvelope graph in surfaceNodeGraphEnvelopes)
                    {
                        ++idNodeBC;
                        Element owner = RevitDocument.GetElement(graph.ElementId);
                        BuiltInCategory cat = (BuiltInCategory)owner.Category.Id.IntegerValue;
                        // Walls, floors, foundations and their analytical forms are accepted.
                        // Other owners add nothing but still use up a node number.
                        switch (cat)
                        {
                            case BuiltInCategory.OST_WallAnalytical:
                            case BuiltInCategory.OST_FloorAnalytical:
                            case BuiltInCategory.OST_StructuralFoundation:
                            case BuiltInCategory.OST_FloorsAnalyticalGeometry:
                            case BuiltInCategory.OST_WallsAnalyticalGeometry:
                            case BuiltInCategory.OST_Floors:
                            case BuiltInCategory.OST_Walls:
                                {
                                    if (cat == BuiltInCategory.OST_FloorAnalytical || cat == BuiltInCategory.OST_FloorsAnalyticalGeometry || cat == BuiltInCategory.OST_WallAnalytical || cat == BuiltInCategory.OST_WallsAnalyticalGeometry)
                                    {
                                        // Analytical surfaces report their element id through the
                                        // analytical model; physical walls, floors and foundations
                                        // use their own id.
                                        idRevit = (owner as AnalyticalModel).GetElementId().IntegerValue;
                                    }
                                    else
                                    {
                                        idRevit = owner.Id.IntegerValue;
                                    }

                                    SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                                    physicalValue.Value = ((envType == SdxData.EEnvelopeType.I_ENV_BOTTOM) ? graph.MaxValue : graph.MinValue);
                                    physicalValue.ValueXYZ = new XYZ(0, 0, physicalValue.Value);

                                    physicalValue.IdNode = idNodeBC;
                                    physicalValue.IdRevit = 0; ///Element is in node-wise not in an element;
                                    // The plotted point divides the package coordinates by
                                    // SdxData.FeetToMeters, the inverse of the factor the other
                                    // branches apply before node.Set.
                                    XYZ ptutil = new XYZ(graph.X / SdxData.FeetToMeters, graph.Y / SdxData.FeetToMeters, graph.Z / SdxData.FeetToMeters);
                                    physicalValue.Point = ptutil;
                                    physical.Add(physicalValue);
                                    
                                    SdxNode node = SdxNode.Create(null);
                                    node.IdRevit = 0;
                                    node.Id = idNodeBC;
                                    node.IdRobot = 0;
                                    node.IdRelative = idRevit;
                                    // The node is set from the metre values of the package, the
                                    // same units as the bar and support branches use before Set.
                                    node.Set(graph.X, graph.Y, graph.Z);
                                    Add(node);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // Surface diagrams give a list of points per element, with min and max lists indexed
            // in step with it.
            SurfaceResultType surfaceResBuilderType = ConvertSurfTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            if (surfaceResBuilderType != SurfaceResultType.I_NoSurfaceResult)
            {
                // The node counter is reset here, so surface diagram numbering does not depend on
                // the node branches above.
                idNodeBC = 0;
                List<SurfaceResultType> surfTypes = new List<SurfaceResultType>();
                surfTypes.Add(surfaceResBuilderType);

                var surfaceGraphEnvelopes = resultsPackage.GetSurfaceGraphsEnvelopes(resultsPackage.ElementIds.ToList(), listLC, surfTypes);
                if (surfaceGraphEnvelopes.Count > 0)
                {
                    found = true;
                    var physicLC = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(physicLC.Id))
                    {
                    }
                    else
                    {
                        double minValue = 0;
                        double maxValue = 0;
                        
                        // An extreme is created only when this load case has none yet, as in the
                        // line graph branch.
                        Project_Header.GetMinMaxValuesSurfaceEnvelope(surfaceResBuilderType, envType, resultsPackage, idLoadCase, out minValue, out maxValue);
                        SdxResultInfo resInfo = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resInfo);
                        extreme.IdLoadCase = physicLC.Id;
                        extreme.MinValue = minValue;
                        extreme.Max = maxValue;
                        resInfo.LoadCaseExtremes.Add(extreme);

                        Project_Header.Measure[resInfo.MeasureType].MaxValue = Math.Max(Project_Header.Measure[resInfo.MeasureType].MaxValue, maxValue);
                        Project_Header.Measure[resInfo.MeasureType].MinValue = Math.Min(Project_Header.Measure[resInfo.MeasureType].MinValue, minValue);
                    }

                    foreach (SurfaceGraphEnvelope graph in surfaceGraphEnvelopes)
                    {
                        Element owner = RevitDocument.GetElement(graph.ElementId);
                        BuiltInCategory cat = (BuiltInCategory)owner.Category.Id.IntegerValue;
                        // Only idRevit is resolved here; the points below are added for every
                        // envelope. An owner outside these categories therefore keeps the idRevit
                        // of an earlier envelope, or -1 if there was none.
                        switch (cat)
                        {
                            case BuiltInCategory.OST_FoundationSlabAnalytical:
                            case BuiltInCategory.OST_WallAnalytical:
                            case BuiltInCategory.OST_FloorAnalytical:
                            case BuiltInCategory.OST_StructuralFoundation:
                            case BuiltInCategory.OST_FloorsAnalyticalGeometry:
                            case BuiltInCategory.OST_WallsAnalyticalGeometry:
                            case BuiltInCategory.OST_Floors:
                            case BuiltInCategory.OST_Walls:
                                {
                                    if (cat == BuiltInCategory.OST_FloorAnalytical || cat == BuiltInCategory.OST_FloorsAnalyticalGeometry || cat == BuiltInCategory.OST_WallAnalytical || cat == BuiltInCategory.OST_FoundationSlabAnalytical || cat == BuiltInCategory.OST_WallsAnalyticalGeometry)
                                    {
                                        idRevit = (owner as AnalyticalModel).GetElementId().IntegerValue;
                                    }
                                    else
                                    {
                                        idRevit = owner.Id.IntegerValue;
                                    }
                                }
                                break;
                            default:
                                break;

                        }

                        // Numbering restarts at 1 for each element's points. MaxValues and
                        // MinValues are read with the same index as Points, so they must hold at
                        // least as many entries; a graph of n points yields ids 1..n.
                        idNodeBC = 0;
                        for (int i = 0; i < graph.Points.Count; ++i)
                        {
                            ++idNodeBC;
                            SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                            physicalValue.Value = ((envType == SdxData.EEnvelopeType.I_ENV_BOTTOM) ? graph.MaxValues[i] : graph.MinValues[i]);
                            physicalValue.ValueXYZ = new XYZ(0, 0, physicalValue.Value);

                            physicalValue.IdNode = idNodeBC;
                            physicalValue.IdRevit = idRevit;
                            // Same inverse scaling of the package coordinates as in the
                            // surface-node branch.
                            XYZ ptutil = new XYZ(graph.Points[i].X / SdxData.FeetToMeters, graph.Points[i].Y / SdxData.FeetToMeters, graph.Points[i].Z / SdxData.FeetToMeters);
                            physicalValue.Point = ptutil;
                            physical.Add(physicalValue);
                        }
                    }
                }
            }

            // Published only when some branch found envelopes. The lock on
            // syncVisualizerComplementaryData serialises access to the shared visualizer
            // collection, and the entry is keyed by the integer physical id.
            if (found)
            {
                lock (syncVisualizerComplementaryData)
                {
                    Visualizer_ResultComplementaryData.Add((int)physical.Id, physical);
                }
            }
            else if (!Visualizer_IsShowNoResultMessage)
            {
                // Otherwise, a message naming the package's analysis is reported, and the flag
                // suppresses it for later calls while it stays set.
                HandleError(string.Format(Properties.Resources.PARSER_ERROR_ResultsIdsNullOrEmpty, resultsPackage.AnalysisName));
                Visualizer_IsShowNoResultMessage = true;
            }



            // Detaches this handler so the callback's next completion does not run it again; the
            // early return near the top skips this step.
            progressCallback.OnCompleting -= Downloader_OnCompleting_ResultComplementary;
        }

    }
}
