/*
 * Fills this header's Result collection with one SdxResultInfo per physical quantity, derived from
 * Revit results-builder measurement descriptions for nodes, node envelopes, bars, surfaces and
 * deformations. Each entry's IdPhysical is the integer value of its SdxData.EPhysical, and the
 * code looks entries up by that value. The overloads that take a local ResultsPackage also query
 * min/max values for the first load case (LoadCase[0]) and attach them to the entry as an
 * SdxExtreme. The overloads that take a remote package descriptor register the same quantities
 * without any extremes. SdxData lookup tables map measurement names to physical quantities and
 * back to Revit result types, and HasEnvelope sets each entry's envelope flag.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using RemoteResults = Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        /// <summary>
        /// Get the values of surface deformation info
        /// </summary>
        /// <param name="idRevitCase">revit load case id</param>
        /// <param name="package">the package</param>
        /// <param name="maxV">the max</param>
        public void GetMaxDeformationSurfaces(ElementId idRevitCase, ResultsPackage package, out double maxV)
        {
            // maxV starts at 0, so it stays 0 when no graphs come back or when the graph count is
            // not a multiple of three. Vector lengths are never negative, so 0 is a valid floor
            // for the running maximum.
            maxV = 0;

            double distance = 0;

            LineGraphParameters lineGraphParameters = new LineGraphParameters(UnitsSystem.Metric);
            // The loop below reads graphs i, i+1 and i+2 as the X, Y and Z components. The order
            // these three types are listed in therefore decides which component each value is
            // taken as.
            List<SurfaceResultType> surfaceResults = new List<SurfaceResultType>();
            surfaceResults.Add(SurfaceResultType.DeformedShapeX);
            surfaceResults.Add(SurfaceResultType.DeformedShapeY);
            surfaceResults.Add(SurfaceResultType.DeformedShapeZ);

            ICollection<ElementId> idsElements = package.ElementIds;
            // Requests the three deformed-shape components for every element in the package,
            // limited to the single given load case and in metric units.
            IList<SurfaceGraph> surfaceGraphs = package.GetSurfaceGraphs(idsElements, new List<ElementId>() { idRevitCase }, surfaceResults, new SurfaceGraphParameters(UnitsSystem.Metric));

            // x,y,z determines a vertex
            if (surfaceGraphs.Count % 3 == 0)
            {
                for (int i = 0; i < surfaceGraphs.Count; i++)
                {
                    // Only indices 0, 3, 6 and so on start a triplet. With 6 graphs, i=0 uses
                    // graphs 0–2 and i=3 uses graphs 3–5, and the other indices are skipped.
                    if (i % 3 == 0)
                    {
                        SurfaceGraph gx = surfaceGraphs[i];
                        SurfaceGraph gy = surfaceGraphs[i + 1];
                        SurfaceGraph gz = surfaceGraphs[i + 2];

                        XYZ xyz = null;
                        // Walks the X graph's point count and indexes the Y and Z values with the
                        // same j, so the three graphs of a triplet are treated as sharing their
                        // points.
                        for (int j = 0; j < surfaceGraphs[i].Points.Count; j++)
                        {
                            // Builds the displacement vector at point j from its three components.
                            xyz = new XYZ(gx.Values[j], gy.Values[j], gz.Values[j]);
                            // Takes the vector's magnitude. For example, components (3, 4, 0) give
                            // a length of 5, and maxV keeps the largest length over all points of
                            // all elements.
                            distance = xyz.GetLength();
                            maxV = Math.Max(maxV, distance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the results info for node envelope
        /// </summary>
        /// <param name="measurements">measurements</param>
        /// <returns>Return true if there are results, return false otherwise.</returns>
        protected bool SetHeaderResultsForNodeEnvelope(IList<MeasurementDescription> measurements)
        {
            // An empty list returns false and leaves Result untouched.
            if (measurements.Count == 0) return false;

            foreach (MeasurementDescription measure in measurements)
            {
                // A fresh list is built for each measurement. A name outside the four cases leaves
                // it empty, so that measurement adds nothing.
                List<SdxData.EPhysical> records = new List<SdxData.EPhysical>();
                switch (measure.Name)
                {
                    case "Force":
                        // Each axis contributes a bottom and a top quantity, so every recognized
                        // measurement yields six candidate entries.
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                        break;
                    case "Moment":
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                        break;
                    case "Displacement":
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                        break;
                    case "Rotation":
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);

                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                        records.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                        break;
                }

                foreach (SdxData.EPhysical enumPhysical in records)
                {
                    int idPhysical = (int)enumPhysical;
                    // Quantities already present in Result are skipped. A repeated measurement
                    // name, or an entry registered earlier, therefore does not create a second
                    // entry. The method still returns true when nothing new was added.
                    if (!Result.Keys.Contains(idPhysical))
                    {
                        SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                        resultInfo.Physical = enumPhysical;
                        resultInfo.IdPhysical = idPhysical;
                        resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                        resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];
                        Result.Add(resultInfo);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Set the total results info for node 
        /// </summary>
        /// <param name="measurements">measurements</param>
        /// <param name="package">package</param>
        /// <returns>Return true if there are results, return false otherwise.</returns>
        protected bool SetHeaderResultsForNode(IList<MeasurementDescription> measurements, ResultsPackage package)
        {
            if (measurements.Count == 0) return false;

            // The list is reused across measurements and cleared after each one, so every pass
            // registers only the current measurement's quantities.
            List<SdxData.EPhysical> enumPhysicals = new List<SdxData.EPhysical>();
            // Both vectors start at zero and are overwritten by GetNodeResultsExtremes for the
            // four recognized names. An unrecognized name adds no quantities, so these vectors are
            // not read in that pass.
            XYZ min = new XYZ();
            XYZ max = new XYZ();

            // Only the first load case is used, so LoadCase must contain at least one entry before
            // this call.
            SdxLoadCase sdxCase = LoadCase[0];
            foreach (MeasurementDescription measure in measurements)
            {
                switch (measure.Name)
                {
                    case "Force":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FZ);
                        // The reactions-point quantity is added alongside the force components and
                        // later takes its range from the Z component of the support-force
                        // extremes.
                        enumPhysicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);

                        // get the max and min force 
                        package.GetNodeResultsExtremes(new List<ElementId>() { sdxCase.Id }, NodeResultType.SupportForce, out min, out max);

                        break;
                    case "Moment":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MZ);

                        package.GetNodeResultsExtremes(new List<ElementId>() { sdxCase.Id }, NodeResultType.SupportMoment, out min, out max);
                        break;
                    case "Displacement":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);

                        package.GetNodeResultsExtremes(new List<ElementId>() { sdxCase.Id }, NodeResultType.Displacement, out min, out max);
                        break;
                    case "Rotation":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);

                        package.GetNodeResultsExtremes(new List<ElementId>() { sdxCase.Id }, NodeResultType.Rotation, out min, out max);
                        break;
                }

                // Each listed quantity becomes a new entry that carries exactly one extreme, for
                // the first load case.
                foreach (SdxData.EPhysical enumPhysical in enumPhysicals)
                {
                    SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                    resultInfo.Physical = enumPhysical;
                    resultInfo.IdPhysical = (int)enumPhysical;
                    resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                    resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];

                    SdxExtreme extreme = SdxExtreme.Create(resultInfo);
                    extreme.IdLoadCase = sdxCase.Id;

                    // The axis of the quantity picks the vector component. For example, with force
                    // extremes min (-2, -5, -10) and max (3, 4, 8), FZ and the reactions point
                    // both get the range -10..8, while FX gets -2..3.
                    switch (enumPhysical)
                    {
                        case SdxData.EPhysical.I_EVT_REACTION_FX:
                        case SdxData.EPhysical.I_EVT_REACTION_MX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                            extreme.MinValue = min.X;
                            extreme.Max = max.X;
                            break;
                        case SdxData.EPhysical.I_EVT_REACTION_FY:
                        case SdxData.EPhysical.I_EVT_REACTION_MY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                            extreme.MinValue = min.Y;
                            extreme.Max = max.Y;
                            break;
                        case SdxData.EPhysical.I_EVT_REACTION_FZ:
                        case SdxData.EPhysical.I_EVT_REACTION_MZ:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                        case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                            extreme.MinValue = min.Z;
                            extreme.Max = max.Z;
                            break;
                    }

                    resultInfo.LoadCaseExtremes.Add(extreme);

                    Result.Add(resultInfo);
                }
                // Clearing here keeps the next measurement from re-adding this measurement's
                // quantities.
                enumPhysicals.Clear();
            }
            return true;
        }

        /// <summary>
        /// Set the total results info for node 
        /// </summary>
        /// <param name="measurements">measurements</param>
        /// <param name="packageRemote">remote package</param>
        /// <returns>Return true if there are results, return false otherwise.</returns>
        protected bool SetHeaderResultsForNode(IList<MeasurementDescription> measurements, RemoteResults.ResultsPackageDescriptor packageRemote)
        {
            if (measurements.Count == 0) return false;

            // This uses the same name-to-quantity mapping as the local overload. Nothing is
            // queried from the descriptor, so the entries get no extremes.
            List<SdxData.EPhysical> enumPhysicals = new List<SdxData.EPhysical>();
            foreach (MeasurementDescription measure in measurements)
            {
                switch (measure.Name)
                {
                    case "Force":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FZ);
                        enumPhysicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);
                        break;
                    case "Moment":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MZ);
                        break;
                    case "Displacement":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                        break;
                    case "Rotation":
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                        enumPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                        break;
                }

                // Every mapped quantity is added to Result directly.
                foreach (SdxData.EPhysical enumPhysical in enumPhysicals)
                {
                    SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                    resultInfo.Physical = enumPhysical;
                    resultInfo.IdPhysical = (int)enumPhysical;
                    resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                    resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];

                    Result.Add(resultInfo);
                }
                enumPhysicals.Clear();
            }
            return true;
        }

        /// <summary>
        /// Set the total results info for deformations surfaces and bars
        /// </summary>
        /// <param name="package">local, results package</param> 
        /// <returns>return true if there are any result.</returns>
        protected bool SetHeaderResultsForDeformations(ResultsPackage package)
        {
            // A single I_RES_DEFORMATION entry is registered whatever the package holds, and the
            // method always returns true.
            SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
            resultInfo.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
            resultInfo.IdPhysical = (int)resultInfo.Physical;
            resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
            resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];

            // Requires at least one load case, and only the first one is queried.
            SdxLoadCase sdxCase = LoadCase[0];
            SdxExtreme extreme = SdxExtreme.Create(resultInfo);
            extreme.IdLoadCase = sdxCase.Id;

            #region DEFORMATION 
            double maxDeformationBar = 0;
            double maxDeformationSurface = 0;
            // The bar maximum and the surface maximum are fetched separately and combined into one
            // range below.
            GetMaxMinDeformationBars(sdxCase.Id, package, out maxDeformationBar);
            GetMaxDeformationSurfaces(sdxCase.Id, package, out maxDeformationSurface);

            // set the deformations info to the max value
            extreme.MinValue = 0;
            // For example, a bar maximum of 0.012 and a surface maximum of 0.020 give an upper
            // bound of 0.020. The lower bound stays at the 0 set above, because both inputs are
            // magnitudes.
            extreme.Max = Math.Max(maxDeformationBar, maxDeformationSurface);

            resultInfo.LoadCaseExtremes.Add(extreme);

            Result.Add(resultInfo);

            #endregion

            return true;
        }

        /// <summary>
        /// Set the total results info for bars and surfaces* 
        /// </summary>
        /// <param name="measurements">measurements</param>
        /// <param name="package">package</param>
        /// <returns>Return true if there are results, return false otherwise.</returns>
        protected bool SetHeaderResults(IList<MeasurementDescription> measurements, ResultsPackage package)
        {
            // An empty list returns false and adds nothing.
            if (measurements.Count == 0)
            {
                return false;
            }

            // This is set when any measurement maps to reduction factors. After the loop it
            // triggers an extra ReductionPercentage entry.
            bool hasReductionFactors = false;
            foreach (MeasurementDescription measure in measurements)
            {
                SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                switch (measure.ResultType)
                {
                    case MeasurementResultType.Bar:
                    case MeasurementResultType.BarNonSymmetric:
                        // Bar measurements are mapped by name through the bar table, and surface
                        // measurements through the surface table.
                        resultInfo.Physical = SdxData.ResultBarToPhysical[measure.Name];
                        break;
                    case MeasurementResultType.Surface:
                    case MeasurementResultType.SurfaceNonsymmetric:
                    case MeasurementResultType.SurfaceComponent:
                        resultInfo.Physical = SdxData.ResultSurfaceToPhysical[measure.Name];

                        // For analysis-result packages, a surface FZ reaction is remapped to
                        // I_LTD_REACTIONS_POINT. The key, envelope flag and extremes below then
                        // all use the remapped quantity.
                        if (package.ResultsPackageType == ResultsPackageTypes.AnalysisResults)
                        {
                            if (resultInfo.Physical == SdxData.EPhysical.I_EVT_REACTION_FZ) resultInfo.Physical = SdxData.EPhysical.I_LTD_REACTIONS_POINT;
                        }
                        break;
                }

                if (resultInfo.Physical == SdxData.EPhysical.I_LTD_REDUCTION_FACTORS) hasReductionFactors = true;

                resultInfo.IdPhysical = (int)resultInfo.Physical;
                resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];

                // If any step in this block throws, the exception is discarded and execution
                // continues at the registration step. The entry can then end up with no extreme,
                // or with a merge that was only partly applied.
                try
                {
                    SdxExtreme extreme = SdxExtreme.Create(resultInfo);
                    // Envelope measurements store their extreme under ElementId(-1). All other
                    // measurements store it under the first load case.
                    if (measure.DependencyType != MeasurementDependencyType.Envelope)
                        extreme.IdLoadCase = LoadCase[0].Id;
                    else
                        extreme.IdLoadCase = new ElementId(-1);
                    double min = 0;
                    double max = 0;

                    switch (measure.ResultType)
                    {
                        case MeasurementResultType.Bar:
                        case MeasurementResultType.BarNonSymmetric:
                            if (measure.DependencyType == MeasurementDependencyType.Envelope)
                            {
                                // Envelope bar values are gathered with a null load-case id, not a
                                // specific case.
                                GetMinMaxValuesBars(SdxData.PhysicalTooLinearResult[resultInfo.Physical], package, null, out min, out max);
                            }
                            else
                            {
                                // Non-envelope bars first take the line-graph extremes for the
                                // first load case.
                                LinearResultType linResultType = SdxData.PhysicalTooLinearResult[resultInfo.Physical];
                                package.GetLineGraphsExtremes(new List<ElementId>() { LoadCase[0].Id }, new List<LinearResultType>() { linResultType }, out min, out max);

                                // Linear result types whose integer value lies between 1015 and
                                // 1023 inclusive are multiplied by 1e-6. For example, 2,500,000
                                // becomes 2.5.
                                if ((int)SdxData.PhysicalTooLinearResult[resultInfo.Physical] >= 1015 && (int)SdxData.PhysicalTooLinearResult[resultInfo.Physical] <= 1023)
                                {
                                    min *= 0.000001;
                                    max *= 0.000001;
                                }

                                // For these seven measurement names, the package extremes
                                // (including any scaling just applied) are discarded. They are
                                // reset to 0 and recomputed through GetMinMaxValuesBarsNode for
                                // the first load case.
                                if (measure.Name == LinearResultType.ShearForceZ.ToString() || measure.Name == LinearResultType.ShearForceY.ToString() || measure.Name == LinearResultType.AxialForce.ToString() ||
                                    measure.Name == LinearResultType.TorsionMoment.ToString() || measure.Name == LinearResultType.BendingMomentY.ToString() || measure.Name == LinearResultType.BendingMomentZ.ToString() || measure.Name == LinearResultType.CrossSectionStressRatio.ToString())
                                {
                                    min = 0;
                                    max = 0;
                                    GetMinMaxValuesBarsNode(SdxData.PhysicalTooLinearResult[resultInfo.Physical], package, LoadCase[0].Id, out min, out max);
                                }
                            }
                            break;
                        case MeasurementResultType.Surface:
                        case MeasurementResultType.SurfaceNonsymmetric:
                            if (measure.DependencyType == MeasurementDependencyType.Envelope)
                            {
                                // Envelope surfaces always query Principal3, whatever quantity the
                                // measurement itself maps to.
                                GetMinMaxValuesSurfaces(SurfaceResultType.Principal3, package, null, out min, out max);
                            }
                            else
                            {
                                package.GetSurfaceGraphsExtremes(new List<ElementId>() { LoadCase[0].Id }, new List<SurfaceResultType>() { SdxData.PhysicalToSurfaceResult[resultInfo.Physical] }, out min, out max);

                                // Surface result types whose integer value lies between 20 and 24
                                // inclusive are scaled by 1e-6, in the same way as the bar range
                                // above.
                                if ((int)SdxData.PhysicalToSurfaceResult[resultInfo.Physical] >= 20 && (int)SdxData.PhysicalToSurfaceResult[resultInfo.Physical] <= 24)
                                {
                                    min *= 0.000001;
                                    max *= 0.000001;
                                }
                                // For these seven names, the graph extremes are replaced by values
                                // recomputed through GetMinMaxValuesSurfsNode.
                                if (measure.Name == SurfaceResultType.MembraneStrainXX.ToString() || measure.Name == SurfaceResultType.MembraneStrainYY.ToString() || measure.Name == SurfaceResultType.MembraneStrainXY.ToString() ||
                                    measure.Name == SurfaceResultType.XX.ToString() || measure.Name == SurfaceResultType.YY.ToString() || measure.Name == SurfaceResultType.XY.ToString() || measure.Name == SurfaceResultType.CrossSectionStressRatio.ToString())
                                {
                                    min = 0;
                                    max = 0;
                                    GetMinMaxValuesSurfsNode(SdxData.PhysicalToSurfaceResult[resultInfo.Physical], package, LoadCase[0].Id, out min, out max);
                                }
                            }
                            break;
                        // Surface components use the extremes of the surface line graphs, and no
                        // scaling is applied.
                        case MeasurementResultType.SurfaceComponent:
                            package.GetSurfaceLineGraphsExtremes(new List<ElementId>() { LoadCase[0].Id }, new List<SurfaceResultType>() { SdxData.PhysicalToSurfaceResult[resultInfo.Physical] }, out min, out max);
                            break;
                    }
                    extreme.MinValue = min;
                    extreme.Max = max;

                    resultInfo.LoadCaseExtremes.Add(extreme);
                    // When the key already exists, the stored range for the same load-case id is
                    // widened. For example, an old range [-5, 10] and a new range [-8, 7] merge to
                    // [-8, 10]. The new resultInfo itself is not added.
                    if (Result.ContainsKey(resultInfo.IdPhysical))
                    {
                        double oldMin = Result[resultInfo.IdPhysical].LoadCaseExtremes[extreme.IdLoadCase].MinValue;
                        double oldMax = Result[resultInfo.IdPhysical].LoadCaseExtremes[extreme.IdLoadCase].Max;
                        Result[resultInfo.IdPhysical].LoadCaseExtremes[extreme.IdLoadCase].Max = Math.Max(max, oldMax);
                        Result[resultInfo.IdPhysical].LoadCaseExtremes[extreme.IdLoadCase].MinValue = Math.Min(min, oldMin);
                    }
                }
                catch (Exception)
                {
                }

                // Only the first entry for each key is kept in Result. Later measurements mapping
                // to the same quantity contribute only through the merge above.
                if (Result.ContainsKey(resultInfo.IdPhysical))
                {
                    // already exists 
                }
                else
                    Result.Add(resultInfo);
            }

            // One extra percentage entry is added at most once, however many measurements mapped
            // to reduction factors.
            if (hasReductionFactors)
            {
                SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                resultInfo.Physical = SdxData.ResultBarToPhysical["ReductionPercentage"];
                resultInfo.IdPhysical = (int)resultInfo.Physical;
                resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];

                SdxExtreme extreme = SdxExtreme.Create(resultInfo);
                extreme.IdLoadCase = LoadCase[0].Id;

                double dMin = 0;
                double dMax = 0;

                package.GetLineGraphsExtremes(new List<ElementId>() { LoadCase[0].Id }, new List<LinearResultType>() { LinearResultType.ReductionFactorMy }, out dMin, out dMax);
                // Each bound x is transformed to x·(1−x)·100. For example, 0.2 gives 16, 0.5 gives
                // 25 and 0.9 gives 9.
                dMin = dMin * (1 - dMin) * 100;
                dMax = dMax * (1 - dMax) * 100;

                extreme.MinValue = dMin;
                extreme.Max = dMax;

                resultInfo.LoadCaseExtremes.Add(extreme);

                Result.Add(resultInfo);
            }
            return true;
        }

        /// <summary>
        /// Set the total results info for bars and surfaces* 
        /// </summary>
        /// <param name="measurements">measurements</param>
        /// <param name="packageRemote">remote package</param>
        /// <returns>Return true if there are results, return false otherwise.</returns>
        protected bool SetHeaderResults(IList<MeasurementDescription> measurements, RemoteResults.ResultsPackageDescriptor packageRemote)
        {
            // An empty list returns false and adds nothing.
            if (measurements.Count == 0) return false;

            bool hasReductionFactors = false;
            foreach (MeasurementDescription measure in measurements)
            {
                SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                switch (measure.ResultType)
                {
                    case MeasurementResultType.Bar:
                    case MeasurementResultType.BarNonSymmetric:
                        resultInfo.Physical = SdxData.ResultBarToPhysical[measure.Name];
                        break;
                    case MeasurementResultType.Surface:
                    case MeasurementResultType.SurfaceNonsymmetric:
                    case MeasurementResultType.SurfaceComponent:
                        resultInfo.Physical = SdxData.ResultSurfaceToPhysical[measure.Name];

                        // Applies the same FZ-to-reactions-point remap, this time reading the
                        // package type from the descriptor.
                        if (packageRemote.ResultsPackageTypes == ResultsPackageTypes.AnalysisResults)
                        {
                            if (resultInfo.Physical == SdxData.EPhysical.I_EVT_REACTION_FZ) resultInfo.Physical = SdxData.EPhysical.I_LTD_REACTIONS_POINT;
                        }
                        break;
                }

                if (resultInfo.Physical == SdxData.EPhysical.I_LTD_REDUCTION_FACTORS) hasReductionFactors = true;

                resultInfo.IdPhysical = (int)resultInfo.Physical;
                resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];

                // Each mapped entry is added with no extremes and with no check for an existing
                // key.
                Result.Add(resultInfo);
            }

            if (hasReductionFactors)
            {

                // The percentage entry is registered here without a range, because the descriptor
                // is not queried.
                SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                resultInfo.Physical = SdxData.ResultBarToPhysical["ReductionPercentage"];
                resultInfo.IdPhysical = (int)resultInfo.Physical;
                resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];
                Result.Add(resultInfo);
            }
            return true;
        }

        /// <summary>
        /// Set the total results info for deformations
        /// </summary>
        /// <param name="packageRemote">remote package</param>
        /// <returns>Return true if there are results, return false otherwise.</returns>
        protected bool SetHeaderResultsForDeformations(RemoteResults.ResultsPackageDescriptor packageRemote)
        {
            // Registers the deformation entry only. The descriptor is not read, and no extremes
            // are attached.
            SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
            resultInfo.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
            resultInfo.IdPhysical = (int)resultInfo.Physical;
            resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
            resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];

            Result.Add(resultInfo);

            return true;
        }

        /// <summary>
        /// Get's if physical has envelope
        /// </summary>
        /// <param name="physical">the physical quantity</param>
        /// <returns>true if the physical quantity has an envelope</returns>
        protected bool HasEnvelope(SdxData.EPhysical physical)
        {

            // Only the two bar-stress quantities return false. Every other physical, including
            // deformation and reactions, is reported as having an envelope.
            if (physical == SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX || physical == SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN)
            {
                // We want also max and min values from each load case.
                return false;
            }
            else
                return true;
        }
    }
}
