/*
 * Computes the smallest and largest value of each kind of analysis result stored in a
 * ResultsPackage, and turns the measurement descriptions of a package into header result entries
 * that carry those extremes per load case. Each GetMinMaxValues method queries one result family
 * (surface graphs, line graphs, envelopes, bar and surface node values, nodal reactions) for one
 * load case. It folds every returned value into running min and max variables that start at the
 * double limits, and returns them through out parameters. Each SetHeaderResultsOther method
 * creates one SdxResultInfo per measurement, numbers it and attaches SdxExtreme records for load
 * cases from LoadCase. It fills them from those queries or with zeros, then appends the result to
 * Result.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Color = System.Drawing.Color;
using ResultsBuilder = Autodesk.Revit.DB.ResultsBuilder;

namespace ResultsExplorer.Sdx
{
  public partial class SdxHeader : SdxMultiFormatItem
  {
    #region Result/Limits

    //Surface Graph
    public void GetMinMaxValuesSurfaces(ResultsBuilder.SurfaceResultType resType, ResultsPackage package, ElementId idRevitCase,
        out double minVal, out double maxVal)
    {
      // Starting at the double limits lets the first matching graph replace both bounds; when no
      // graph comes back, the branch below returns 0 and 0 instead.
      minVal = double.MaxValue;
      maxVal = double.MinValue;

      List<ResultsBuilder.SurfaceResultType> resTypes = new List<ResultsBuilder.SurfaceResultType> { resType };
      ICollection<ElementId> problemElements = package.ElementIds;
      IList<ResultsBuilder.SurfaceGraph> surfaceGraphs = package.GetSurfaceGraphs(
          problemElements, new List<ElementId> { idRevitCase }, resTypes);

      if (surfaceGraphs.Count == 0)
      {
        minVal = 0;
        maxVal = 0;
      }
      else
      {
        foreach (ResultsBuilder.SurfaceGraph surfaceGraph in surfaceGraphs)
        {
          // Only graphs of the requested type count; a graph of another type leaves the bounds
          // untouched, so if none matches, the outputs stay at double.MaxValue and
          // double.MinValue.
          if (resType == surfaceGraph.ResultType)
          {
            // LINQ Max and Min throw InvalidOperationException on an empty sequence, so each
            // matching graph must hold at least one value.
            double tempMax = surfaceGraph.Values.Max();

            double tempMin = surfaceGraph.Values.Min();

            if (tempMax > maxVal)
              maxVal = tempMax;

            if (tempMin < minVal)
              minVal = tempMin;
          }
        }
      }
    }

    /// <summary>
    /// Same fold as the overload above, but the result is selected by measurement name in custom
    /// units, and every returned graph is counted without a type check.
    /// </summary>
    public void GetMinMaxValuesSurfaces(string resultName, ResultsPackage package, ElementId idRevitCase,
        out double minVal, out double maxVal)
    {
        // The running extremes start at the double limits, so the returned range covers only the
        // graph values. With all values between 2 and 5, the result is min 2 and max 5.
        minVal = double.MaxValue;
        maxVal = double.MinValue;

        ICollection<ElementId> problemElements = package.ElementIds;
        IList<ResultsBuilder.SurfaceGraph> surfaceGraphs = package.GetSurfaceGraphs(
            problemElements, new List<ElementId> { idRevitCase }, new List<string> { resultName },
             new SurfaceGraphParameters(ResultsBuilder.UnitsSystem.eCustom));

        if (surfaceGraphs.Count == 0)
        {
            minVal = 0;
            maxVal = 0;
        }
        else
        {
            foreach (ResultsBuilder.SurfaceGraph surfaceGraph in surfaceGraphs)
            {
                double tempMax = surfaceGraph.Values.Max();
                double tempMin = surfaceGraph.Values.Min();

                if (tempMax > maxVal)
                    maxVal = tempMax;

                if (tempMin < minVal)
                    minVal = tempMin;
            }
        }
    }

    //Bar Graph
    public void GetMinMaxValuesBars(string resultName, ResultsPackage package, ElementId idRevitCase,
              out double minVal, out double maxVal)
    {

      minVal = double.MaxValue;
      maxVal = double.MinValue;

      ICollection<ElementId> problemElements = package.ElementIds;
      // Line graphs are requested by measurement name in custom units; the callers in this class
      // pass null as the case id for package-level measurements.
      IList<ResultsBuilder.LineGraph> lineGraphs = package.GetLineGraphs(
         problemElements, new List<ElementId> { idRevitCase }, new List<string> { resultName },
             new LineGraphParameters(ResultsBuilder.UnitsSystem.eCustom));
      if (lineGraphs.Count == 0)
      {
        minVal = 0;
        maxVal = 0;
      }
      else
      {
        foreach (ResultsBuilder.LineGraph lineGraph in lineGraphs)
        {
          // Each point's V component is the plotted value; points with V of -3, 1 and 4 make this
          // graph contribute min -3 and max 4.
          double tempMax = lineGraph.Points.Max(q => q.V);

          double tempMin = lineGraph.Points.Min(q => q.V);

          if (tempMax > maxVal) 
            maxVal = tempMax;

          if (tempMin < minVal)
            minVal = tempMin;
        }
      }
    }

    public void GetMinMaxValuesBarsEnvelope(SdxData.EEnvelopeType envelopeType,
      ResultsBuilder.LinearResultType resType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
    {
      minVal = double.MaxValue;
      maxVal = double.MinValue;

      List<ResultsBuilder.LinearResultType> resTypes = new List<ResultsBuilder.LinearResultType> { resType };

      ICollection<ElementId> problemElements = package.ElementIds;

      IList<ResultsBuilder.LineGraphEnvelope> lineGraphs= package.GetLineGraphsEnvelopes(
     problemElements, new List<ElementId> { idRevitCase }, resTypes);

      if (lineGraphs.Count == 0)
      {
        minVal = 0;
        maxVal = 0;
      }
      else
      {
       // These locals hold the per-envelope value read in the switch; any other envelope type
       // reads nothing and leaves the bounds at the double limits.
       double max = 0;
       double min = 0;
        foreach (ResultsBuilder.LineGraphEnvelope lineGraph in lineGraphs)
        {
          if (resType == lineGraph.ResultType)
          {
            switch (envelopeType)
            {
              // For I_ENV_BOTTOM, only a maximum is tracked, taken from each envelope's top
              // maximum, and the minimum is reported as 0.
              case SdxData.EEnvelopeType.I_ENV_BOTTOM:
                max = lineGraph.GetTopMaxValue();

                if (max > maxVal)
                    maxVal = max;

                  // Pinning the minimum to 0 on every matching envelope makes the output range run
                  // from 0 up to the largest top maximum, so top maxima of 2 and 7 give 0 to 7.
                  minVal = 0;
                  break;
              // For I_ENV_TOP, only a minimum is tracked, taken from each bottom minimum, and the
              // maximum is reported as 0; bottom minima of -4 and -1 give -4 to 0.
              case SdxData.EEnvelopeType.I_ENV_TOP:
                min = lineGraph.GetBottomMinValue();

                if (min < minVal)
                    minVal = min;
                 maxVal = 0;
                  break;
            }

          }
        }
      }
    }

    /// <summary>
    /// Same per-type filtering as the first surface overload, applied to line graphs of one linear
    /// result type; min and max come from the V values of all points of every matching graph.
    /// </summary>
    public void GetMinMaxValuesBars(
        ResultsBuilder.LinearResultType resType,
      ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
    {
      minVal = double.MaxValue;
      maxVal = double.MinValue;

      List<ResultsBuilder.LinearResultType> resTypes = new List<ResultsBuilder.LinearResultType> { resType };

      ICollection<ElementId> problemElements = package.ElementIds;
      IList<ResultsBuilder.LineGraph> lineGraphs = package.GetLineGraphs(
          problemElements, new List<ElementId> { idRevitCase }, resTypes);

      if (lineGraphs.Count == 0)
      {
        minVal = 0;
        maxVal = 0;
      }
      else
      {
        foreach (ResultsBuilder.LineGraph lineGraph in lineGraphs)
        {
          if (resType == lineGraph.ResultType)
          {
            double tempMax = lineGraph.Points.Max(q => q.V);

            double tempMin = lineGraph.Points.Min(q => q.V);

            if (tempMax > maxVal)
              maxVal = tempMax;

            if (tempMin < minVal)
              minVal = tempMin;
          }
        }

      }
    }

    /// <summary>
    /// Bar node results carry one scalar each, so that scalar updates both bounds; values 5, -2 and
    /// 3 give min -2 and max 5.
    /// </summary>
    public void GetMinMaxValuesBarsNode(
      ResultsBuilder.LinearResultType resType,
    ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
    {
      minVal = double.MaxValue;
      maxVal = double.MinValue;

      List<ResultsBuilder.LinearResultType> resTypes = new List<ResultsBuilder.LinearResultType> { resType };

      ICollection<ElementId> problemElements = package.ElementIds;
      IList<ResultsBuilder.BarNodeResult> lineGraphs = package.GetBarNodeResults(
          problemElements, new List<ElementId> { idRevitCase }, resTypes);

      if (lineGraphs.Count == 0)
      {
        minVal = 0;
        maxVal = 0;
      }
      else
      {
        foreach (ResultsBuilder.BarNodeResult lineGraph in lineGraphs)
        {
          if (resType == lineGraph.ResultType)
          {
            double tempMax = lineGraph.Value;

            double tempMin = lineGraph.Value;

            if (tempMax > maxVal)
              maxVal = tempMax;

            if (tempMin < minVal)
              minVal = tempMin;
          }
        }

      }
    }

    /// <summary>
    /// There is no empty check here, so when no envelopes are returned the outputs remain
    /// double.MaxValue and double.MinValue.
    /// </summary>
    public void GetMinMaxValuesSurfaceEnvelope(SurfaceResultType resType, SdxData.EEnvelopeType envType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
    {
      minVal = double.MaxValue;
      maxVal = double.MinValue;

      IList<SurfaceGraphEnvelope> surfaceGraphs = package.GetSurfaceGraphsEnvelopes(package.ElementIds, new List<ElementId> { idRevitCase },
                         new List<SurfaceResultType> { resType });
      double tempMin = 0;
      double tempMax = 0;
      foreach (SurfaceGraphEnvelope envelope in surfaceGraphs)
      {
        // I_ENV_BOTTOM scans each envelope's MaxValues array and I_ENV_TOP its MinValues array;
        // with any other type, the temporaries keep the previous envelope's values, or 0 before
        // the first.
        switch (envType)
        {
          case SdxData.EEnvelopeType.I_ENV_BOTTOM:
            tempMax = envelope.MaxValues.Max();
            tempMin = envelope.MaxValues.Min();
            break;
          case SdxData.EEnvelopeType.I_ENV_TOP:
            tempMax = envelope.MinValues.Max();
            tempMin = envelope.MinValues.Min();
            break;
        }

        if (tempMax > maxVal)
          maxVal = tempMax;

        if (tempMin < minVal)
          minVal = tempMin;
      }
    }



    /// <summary>
    /// Surface counterpart of GetMinMaxValuesBarsNode, folding the single Value of each node result
    /// of the requested type.
    /// </summary>
    public void GetMinMaxValuesSurfsNode(
  ResultsBuilder.SurfaceResultType resType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
    {
      minVal = double.MaxValue;
      maxVal = double.MinValue;

      List<ResultsBuilder.SurfaceResultType> resTypes = new List<ResultsBuilder.SurfaceResultType> { resType };

      ICollection<ElementId> problemElements = package.ElementIds;
      IList<ResultsBuilder.SurfaceNodeResult> lineGraphs = package.GetSurfaceNodeResults(
          problemElements, new List<ElementId> { idRevitCase }, resTypes);

      if (lineGraphs.Count == 0)
      {
        minVal = 0;
        maxVal = 0;
      }
      else
      {
        foreach (ResultsBuilder.SurfaceNodeResult lineGraph in lineGraphs)
        {
          if (resType == lineGraph.ResultType)
          {
            double tempMax = lineGraph.Value;

            double tempMin = lineGraph.Value;

            if (tempMax > maxVal)
              maxVal = tempMax;

            if (tempMin < minVal)
              minVal = tempMin;
          }
        }

      }
    }

    /// <summary>
    /// Reads nodal vector results by measurement name and folds one component, chosen by dir: 0 for
    /// X, 1 for Y and 2 for Z.
    /// </summary>
    public void GetMinMaxValuesReactions(int dir, string resName, ResultsPackage package,
        ElementId idRevitCase, out double minVal, out double maxVal)
    {
      minVal = double.MaxValue;
      maxVal = double.MinValue;
      IList<ResultsBuilder.NodeResult> nodalValues = package.GetNodeResults(package.ElementIds,
          new List<ElementId> { idRevitCase }, resName, UnitsSystem.eCustom);
      if (nodalValues.Count == 0)
      {
        minVal = 0;
        maxVal = 0;
      }
      else
      {
        foreach (ResultsBuilder.NodeResult nodeRes in nodalValues)
        {
          double tempMax = 0;
          double tempMin = 0;
          // Any dir outside 0 to 2 leaves both temporaries at 0, so every node contributes 0 and
          // the range becomes 0 to 0.
          switch (dir)
          {
            case 0:
              tempMin = nodeRes.Value.X;
              tempMax = nodeRes.Value.X;
              break;
            case 1:
              tempMin = nodeRes.Value.Y;
              tempMax = nodeRes.Value.Y;
              break;
            case 2:
              tempMin = nodeRes.Value.Z;
              tempMax = nodeRes.Value.Z;
              break;
          }

          // Math.Min and Math.Max perform the same fold as the if statements elsewhere; for dir 1
          // and node Y values 4 and -6, the range is -6 to 4.
          minVal = Math.Min(minVal, tempMin);
          maxVal = Math.Max(maxVal, tempMax);


        }
      }
    }

    /// <summary>
    /// Same component fold as the name-based overload, with the node results selected by
    /// NodeResultType instead.
    /// </summary>
    public void GetMinMaxValuesReactions(int dir, ResultsBuilder.NodeResultType resType, ResultsPackage package,
        ElementId idRevitCase, out double minVal, out double maxVal)
    {
      minVal = double.MaxValue;
      maxVal = double.MinValue;
      IList<NodeResult> nodalValues = package.GetNodeResults(package.ElementIds,
          new List<ElementId> { idRevitCase }, resType);
      if (nodalValues.Count == 0)
      {
        minVal = 0;
        maxVal = 0;

      }
      else
      {
        foreach (ResultsBuilder.NodeResult nodeRes in nodalValues)
        {
          double tempMax = 0;
          double tempMin = 0;
          switch (dir)
          {
            case 0:
              tempMin = nodeRes.Value.X;
              tempMax = nodeRes.Value.X;
              break;
            case 1:
              tempMin = nodeRes.Value.Y;
              tempMax = nodeRes.Value.Y;
              break;
            case 2:
              tempMin = nodeRes.Value.Z;
              tempMax = nodeRes.Value.Z;
              break;
          }

          minVal = Math.Min(minVal, tempMin);
          maxVal = Math.Max(maxVal, tempMax);
          
        }        
      }
    }

    /// <summary>
    /// Get Max/Min Values for reactions based on envelopes
    /// </summary>
    /// <param name="resType">Reaction type</param>
    /// <param name="envType">Envelope type</param>
    /// <param name="package">Result package</param>
    /// <param name="idCase">Load Case id</param>
    /// <param name="minVal">Out min value</param>
    /// <param name="maxVal">Out max value</param>
    public void GetMinMaxValuesReactionsEnvelope(
      ResultsBuilder.NodeResultType resType, SdxData.EEnvelopeType envType, ResultsPackage package,
      ElementId idCase, out XYZ minVal, out XYZ maxVal)
    {
      // Each of the three components keeps its own bounds, so the returned vectors can mix
      // components from different nodes: bottoms (1, 5, 0) and (3, 2, 0) give min (1, 2, 0) and
      // max (3, 5, 0).
      var minValX = double.MaxValue;
      var maxValX = double.MinValue;
      var minValY = double.MaxValue;
      var maxValY = double.MinValue;
      var minValZ = double.MaxValue;
      var maxValZ = double.MinValue;

      var nodalValues = package.GetNodeResultsEnvelope(package.ElementIds,
          new List<ElementId> { idCase }, resType);
      // With no envelope results, the loop body never runs and both vectors are built from the
      // double limits.
      foreach (var res in nodalValues)
      {
        // I_ENV_BOTTOM folds each result's BottomValue and I_ENV_TOP its TopValue; any other type
        // leaves all six bounds unchanged.
        switch (envType)
        {
          case SdxData.EEnvelopeType.I_ENV_BOTTOM:

            if (minValX > res.BottomValue.X)
              minValX = res.BottomValue.X;

            if (maxValX < res.BottomValue.X)
              maxValX = res.BottomValue.X;

            if (minValY > res.BottomValue.Y)
              minValY = res.BottomValue.Y;

            if (maxValY < res.BottomValue.Y)
              maxValY = res.BottomValue.Y;

            if (minValZ > res.BottomValue.Z)
              minValZ = res.BottomValue.Z;

            if (maxValZ < res.BottomValue.Z)
              maxValZ = res.BottomValue.Z;
            break;
          case SdxData.EEnvelopeType.I_ENV_TOP:
            if (minValX > res.TopValue.X)
              minValX = res.TopValue.X;

            if (maxValX < res.TopValue.X)
              maxValX = res.TopValue.X;

            if (minValY > res.TopValue.Y)
              minValY = res.TopValue.Y;

            if (maxValY < res.TopValue.Y)
              maxValY = res.TopValue.Y;

            if (minValZ > res.TopValue.Z)
              minValZ = res.TopValue.Z;

            if (maxValZ < res.TopValue.Z)
              maxValZ = res.TopValue.Z;
            break;
        }

      }
      minVal = new XYZ(minValX, minValY, minValZ);
      maxVal = new XYZ(maxValX, maxValY, maxValZ);
    }

    /// <summary>
    /// Builds one node result entry per measurement and, for every load case in LoadCase, one
    /// extreme filled from the X component of the nodal results; it returns true in every case,
    /// even for an empty measurement list.
    /// </summary>
    protected bool SetHeaderResultsOtherNode(IList<MeasurementDescription> measurements, ResultsPackage package)
    {
      var countPhysTest = 0;
      var countMeasureTest = 0;

      foreach (MeasurementDescription meas in measurements)
      {
        // Result instance

        SdxResultInfo result = SdxResultInfo.Create(Result);

        // initValues for result (header object)
        result.HasEnvelope = false; // all non-bar excluded from envelopes
        // Node entries get measure types of 6000 plus the measurement's position, and IdPhysical
        // adds the same position to the enum value, since both counters advance together; the
        // third measurement gets 6002 and I_RES_OTHER_NODE plus 2.
        result.MeasureType = 6000 + countMeasureTest;
        result.Physical = SdxData.EPhysical.I_RES_OTHER_NODE;
        result.IdPhysical = (int)result.Physical + countPhysTest;
        countPhysTest++;
        countMeasureTest++;

        // load case histories next
        foreach (SdxLoadCase loadCase in LoadCase)
        {
          // The extreme is created from its result first, then gets its case id and bounds before
          // being added to result.LoadCaseExtremes.
          SdxExtreme currHis = SdxExtreme.Create(result);
          // Foundation results seem to have to NOT be filtered by case 
          if (meas.DependencyType != ResultsBuilder.MeasurementDependencyType.ePackage)
            currHis.IdLoadCase = loadCase.Id;
          else currHis.IdLoadCase = new ElementId(-1);

          double minValue = 0;
          double maxValue = 0;
          // Package-dependent measurements are queried with a null case id and stored under case
          // id -1, so each load case iteration records the same bounds for them.
          if (meas.DependencyType == ResultsBuilder.MeasurementDependencyType.ePackage)
          {
            // Passing 0 as dir means the stored extremes describe the X component only.
            GetMinMaxValuesReactions(0, meas.Name, package, null, out minValue, out maxValue);
          }
          else
          {
            GetMinMaxValuesReactions(0, meas.Name, package, currHis.IdLoadCase, out minValue, out maxValue);
          }

          currHis.Max = maxValue;
          currHis.MinValue = minValue;

          result.LoadCaseExtremes.Add(currHis);
        }
        // The result joins Result only after all its load case extremes are attached.
        Result.Add(result);
      }

      return true;
    }

    /// <summary>
    /// Overload for a remote package descriptor: it builds the same numbered node entries and one
    /// extreme per load case, but records 0 for both bounds of every extreme.
    /// </summary>
    protected bool SetHeaderResultsOtherNode(IList<MeasurementDescription> measurements, ResultsBuilder.RemoteResults.ResultsPackageDescriptor packageRemote)
    {
      var countPhysTest = 0;
      var countMeasureTest = 0;

      foreach (MeasurementDescription meas in measurements)
      {
        // Result instance

        SdxResultInfo result = SdxResultInfo.Create(Result);

        // initValues for result (header object)
        result.HasEnvelope = false; // all non-bar excluded from envelopes
        result.MeasureType = 6000 + countMeasureTest;
        result.Physical = SdxData.EPhysical.I_RES_OTHER_NODE;
        result.IdPhysical = (int)result.Physical + countPhysTest;
        countPhysTest++;
        countMeasureTest++;

        // load case histories next
        foreach (SdxLoadCase loadCase in LoadCase)
        {
          SdxExtreme currHis = SdxExtreme.Create(result);
          currHis.IdLoadCase = loadCase.Id;

          var minValue = 0d;
          var maxValue = 0d;

          currHis.Max = maxValue;
          currHis.MinValue = minValue;

          result.LoadCaseExtremes.Add(currHis);
        }
        Result.Add(result);
      }

      return true;
    }

    /// <summary>
    /// Builds bar entries numbered from 4000 under I_RES_OTHER_BAR, one per measurement, each with
    /// a single extreme read from the line graphs of that measurement for the first load case.
    /// </summary>
    protected bool SetHeaderResultsOtherBar(IList<MeasurementDescription> measurements, ResultsPackage package)
    {
      // An empty list returns false before anything is added; otherwise LoadCase must hold at
      // least one case, because LoadCase[0] is read for every measurement.
      if (measurements.Count == 0) return false;

      var countPhysTest = 0;
      var countMeasureTest = 0;
      foreach (MeasurementDescription meas in measurements)
      {
        // Result instance
        SdxResultInfo result = SdxResultInfo.Create(Result);
        // initValues for result (header object)
        result.HasEnvelope = false; // all non-bar excluded from envelopes
        result.MeasureType = 4000 + countMeasureTest;
        result.Physical = SdxData.EPhysical.I_RES_OTHER_BAR;
        result.IdPhysical = (int)result.Physical + countPhysTest;
        countPhysTest++;
        countMeasureTest++;

        SdxLoadCase loadCase = LoadCase[0];

        SdxExtreme currHis = SdxExtreme.Create(result);
        // Foundation results seem to have to NOT be filtered by case 
        if (meas.DependencyType != ResultsBuilder.MeasurementDependencyType.ePackage)
          currHis.IdLoadCase = loadCase.Id;
        else currHis.IdLoadCase = new ElementId(-1);

        double minValue = 0;
        double maxValue = 0;
        // Selector/Filter case results
        if (meas.DependencyType == ResultsBuilder.MeasurementDependencyType.ePackage)
        {
          // A null case id is passed for package-level measurements, matching the -1 case id
          // stored on the extreme above.
          GetMinMaxValuesBars(meas.Name, package, null, out minValue, out maxValue);
        }
        else
        {
          GetMinMaxValuesBars(meas.Name, package, loadCase.Id, out minValue, out maxValue); // Case dependant
        }

        currHis.Max = maxValue;
        currHis.MinValue = minValue;

        result.LoadCaseExtremes.Add(currHis);
        Result.Add(result);
      }

      return true;
    }

    /// <summary>
    /// Surface counterpart of the bar method above: entries are numbered from 5000 under
    /// I_RES_OTHER_SURF, and each gets one extreme for LoadCase[0], read through the name-based
    /// GetMinMaxValuesSurfaces.
    /// </summary>
    protected bool SetHeaderResultsOtherSurface(IList<MeasurementDescription> measurements, ResultsPackage package)
    {
      if (measurements.Count == 0) return false;

      var countPhysTest = 0;
      var countMeasureTest = 0;
      foreach (MeasurementDescription meas in measurements)
      {
        // Result instance
        SdxResultInfo result = SdxResultInfo.Create(Result);
        // initValues for result (header object)
        result.HasEnvelope = false; // all non-surface excluded from envelopes
        result.MeasureType = 5000 + countMeasureTest;
        result.Physical = SdxData.EPhysical.I_RES_OTHER_SURF;
        result.IdPhysical = (int)result.Physical + countPhysTest;
        countPhysTest++;
        countMeasureTest++;

        SdxLoadCase loadCase = LoadCase[0];

        SdxExtreme currHis = SdxExtreme.Create(result);
        // Foundation results seem to have to NOT be filtered by case 
        if (meas.DependencyType != ResultsBuilder.MeasurementDependencyType.ePackage)
          currHis.IdLoadCase = LoadCase[0].Id;
        else currHis.IdLoadCase = new ElementId(-1);

        double minValue = 0;
        double maxValue = 0;
        if (meas.DependencyType == ResultsBuilder.MeasurementDependencyType.ePackage)
        {
          GetMinMaxValuesSurfaces(meas.Name, package, null, out minValue, out maxValue);
        }
        else
        {
          GetMinMaxValuesSurfaces(meas.Name, package, loadCase.Id, out minValue, out maxValue);
        }

        currHis.Max = maxValue;
        currHis.MinValue = minValue;

        result.LoadCaseExtremes.Add(currHis);
        Result.Add(result);
      }

      return true;
    }

    /// <summary>
    /// Remote bar overload with the same 4000-based numbering, but it adds a zero extreme for every
    /// load case rather than one read for the first case.
    /// </summary>
    protected bool SetHeaderResultsOtherBar(IList<MeasurementDescription> measurements, ResultsBuilder.RemoteResults.ResultsPackageDescriptor packageRemote)
    {
      if (measurements.Count == 0) return false;

      var countPhysTest = 0;
      var countMeasureTest = 0;
      foreach (MeasurementDescription meas in measurements)
      {
        // Result instance
        SdxResultInfo result = SdxResultInfo.Create(Result);
        // initValues for result (header object)
        result.HasEnvelope = false; // all non-bar excluded from envelopes
        result.MeasureType = 4000 + countMeasureTest;
        result.Physical = SdxData.EPhysical.I_RES_OTHER_BAR;
        result.IdPhysical = (int)result.Physical + countPhysTest;
        countPhysTest++;
        countMeasureTest++;

        // load case histories next
        foreach (SdxLoadCase loadCase in LoadCase)
        {
          SdxExtreme currHis = SdxExtreme.Create(result);
          currHis.IdLoadCase = loadCase.Id; 
          var minValue = 0d;
          var maxValue = 0d;

          currHis.Max = maxValue;
          currHis.MinValue = minValue;

          result.LoadCaseExtremes.Add(currHis);
        }
        Result.Add(result);
      }

      return true;
    }

    

    /// <summary>
    /// Remote surface overload with 5000-based numbering and a zero extreme for every load case.
    /// </summary>
    protected bool SetHeaderResultsOtherSurface(IList<MeasurementDescription> measurements, ResultsBuilder.RemoteResults.ResultsPackageDescriptor packageRemote)
    {
      if (measurements.Count == 0) return false;

      var countPhysTest = 0;
      var countMeasureTest = 0;
      foreach (MeasurementDescription meas in measurements)
      {
        // Result instance
        SdxResultInfo result = SdxResultInfo.Create(Result);
        // initValues for result (header object)
        result.HasEnvelope = false; // all non-surface excluded from envelopes
        result.MeasureType = 5000 + countMeasureTest;
        result.Physical = SdxData.EPhysical.I_RES_OTHER_SURF;
        result.IdPhysical = (int)result.Physical + countPhysTest;
        countPhysTest++;
        countMeasureTest++;

        // load case histories next
        foreach (SdxLoadCase loadCase in LoadCase)
        {
          SdxExtreme currHis = SdxExtreme.Create(result);
          currHis.IdLoadCase = loadCase.Id;
          var minValue = 0d;
          var maxValue = 0d;

          currHis.Max = maxValue;
          currHis.MinValue = minValue;

          result.LoadCaseExtremes.Add(currHis);
        } 
        Result.Add(result);
      }

      return true;
    }

    /// <summary>
    /// Finds the largest deformation magnitude over all line graph points for one case by combining
    /// the X, Y and Z deformation graphs point by point.
    /// </summary>
    public void GetMaxMinDeformationBars(ElementId idRevitCase, ResultsPackage package,
      out double maxV)
    {

      // maxV starts at 0 and vector lengths are never negative, so the result is 0 when no graphs
      // or points come back.
      maxV = 0;
      double tmpVal = 0;
      LineGraphParameters graphParam = new LineGraphParameters(UnitsSystem.eCustom);
      List<LinearResultType> resTypes = new List<LinearResultType>();
      resTypes.Add(LinearResultType.eDeformationX);
      resTypes.Add(LinearResultType.eDeformationY);
      resTypes.Add(LinearResultType.eDeformationZ);
      ICollection<ElementId> probElements = package.ElementIds;
      IList<LineGraph> lineGraphs = package.GetLineGraphs(
        probElements, new List<ElementId> { idRevitCase }, resTypes, graphParam);

      // Graphs are used only when their count is a multiple of three, because each consecutive
      // triple is read as X, Y and Z in the order requested; with 7 graphs nothing is read and
      // maxV stays 0.
      if ((lineGraphs.Count % 3) == 0)
      {
        for (int i = 0; i < lineGraphs.Count; i++)
        {
          // Only indices 0, 3, 6 and so on start a triple, which keeps i + 2 inside the list.
          if (i % 3 == 0)
          {
            LineGraph x = lineGraphs[i];
            LineGraph y = lineGraphs[i + 1];
            LineGraph z = lineGraphs[i + 2];

            XYZ vec = null;
            // The point count of the X graph drives the loop, and the same index j is read from
            // the Y and Z graphs.
            for (int j = 0; j < lineGraphs[i].Points.Count; j++)
            {
              // The three V values form a deformation vector; X 3, Y 4 and Z 0 give a length of 5.
              vec = new XYZ(x.Points[j].V, y.Points[j].V, z.Points[j].V);
              tmpVal = vec.GetLength();
              maxV = Math.Max(maxV, tmpVal);
            }
          }
        }
      }
    }
  }
  #endregion Result/Limits
}
