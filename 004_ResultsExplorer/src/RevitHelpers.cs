/*
 * Wraps Revit API queries for structural results: it collects elements by class in a document or
 * view, maps selected physical elements, boundary conditions and analytical models to one
 * another's ids, picks a face or curve of an analytical model with a reference, and finds a point
 * and length across the longest span of a face in a given direction. The nested Units class turns
 * a document's display format for a structural spec into a unit label and an accuracy, maps
 * external unit-type strings to spec ids, and builds per-document conversion rates.
 * GetGeometryObject(Element, ...) relies on GetAnalyticalModel and on the AnalyticalModel
 * overload, and the id-mapping helpers rely on TryGetElement and TryGetAnalyticalModel. The rate
 * table is filled lazily under a lock by GetDocumentUnits calling SetDocumentUnits and is kept in
 * a static dictionary keyed by document path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.DB.ExtensibleStorage;

/// <summary>
/// The outer class has no fields, so every method works only on the document, view or elements
/// passed to it; the only shared state lives in the nested Units class.
/// </summary>
internal static class RevitHelpers
{
  
  /// <summary>
  /// Returns elements of the whole document when view is null, or only those the view's collector
  /// yields otherwise; with types given, an element is kept if it matches any one of the listed
  /// classes.
  /// </summary>
  internal static List<Element> GetElements(
Document doc,
View view,
    params Type[] types)
  {
    var collector = (view == null)
?
      new FilteredElementCollector(doc)
: new FilteredElementCollector(doc, view.Id);

    // With no types, the collector is returned without any class filter applied.
    if (types.IsNullOrEmpty())
    {
      return collector.ToElements().ToList();
    }

    IList<ElementFilter> filters = new List<ElementFilter>();
    foreach (var type in types)
    {
      // One class filter per requested type; the OR below makes an element pass when it matches
      // any of them.
      filters.Add(new ElementClassFilter(type));
    }
    // Despite the variable name, this filters by element class and not by category.
    LogicalOrFilter categoryFilter = new LogicalOrFilter(filters);
    return collector.WherePasses(categoryFilter).ToElements().ToList();

  }

  /// <summary>
  /// Resolves the element's analytical model, asks the overload below for its first solid face or
  /// its curve with references computed, then finds a Reference for that object. Both outputs start
  /// as null, and the method returns true only when both a geometry object and a reference were
  /// found.
  /// </summary>
  internal static bool GetGeometryObject(Element element,
    out GeometryObject geomObject,
    out Reference geomObjectReference)
  {
    geomObject = null;
    geomObjectReference = null;
    if (element == null) return false;

    // Either the element itself when it already is an analytical model, or the model attached to
    // it; a null here makes the overload return null and this method return false.
    var analytMod = GetAnalyticalModel(element);
    geomObject = GetGeometryObject(analytMod, true);

    {
      if (geomObject is Face)
      {
        // The face reference is available because the overload is asked for geometry with
        // ComputeReferences set to true.
        geomObjectReference = (geomObject as Face).Reference;
      }

      if (geomObject is Curve)
      {
        Curve cv = geomObject as Curve;
        // A curve taken from GetCurve or GetCurves can carry no reference, so the analytical model
        // is asked for one through a selector built on that curve.
        if (cv.Reference == null)
        {
          AnalyticalModelSelector cs = new AnalyticalModelSelector(
            cv);
          geomObjectReference = analytMod.GetReference(cs);
        }
        else
        {
          geomObjectReference = cv.Reference;
        }
      }
    }

    // A face without a reference, or a geometry object that is neither a face nor a curve, ends as
    // false here.
    return (geomObject != null && geomObjectReference != null);
  }

  /// <summary>
  /// Reads the analytical model's geometry and returns the first face of the first solid found;
  /// when the geometry has no solid, it returns the model's curve instead. The addReference flag
  /// sets whether the returned geometry carries references.
  /// </summary>
  internal static GeometryObject GetGeometryObject(AnalyticalModel analyticalModel,
     bool addReference)
  {
    if (analyticalModel == null) return null;

    Options opt = new Options();
    opt.ComputeReferences = addReference;
    GeometryElement geomElem = analyticalModel.get_Geometry(opt);

    bool isSolid = false;
    GeometryObject geomObj = null;
    {
      // Scans until the first Solid; if none is found, geomObj is left pointing at the last
      // object, but isSolid stays false so that object is not used.
      IEnumerator<GeometryObject> en = geomElem.GetEnumerator();
      en.Reset();
      while (en.MoveNext())
      {
        geomObj = en.Current;
        if (geomObj is Solid)
        {
          isSolid = true;
          break;
        }
      }
    }

    // A solid whose face array yields no non-null face falls through to the final null return.
    if (isSolid)
    {
      Solid solid = (Solid)geomObj;

      // Get first face
      for (int faceIndex = 0; faceIndex < solid.Faces.Size; faceIndex++)
      {
        Face geomFace = solid.Faces[faceIndex];

        if (null != geomFace)
        {
          return geomFace;
        }
      }
    }
    else
    {
      Autodesk.Revit.DB.Curve axis = null;

      // A model made of several curves is reduced to the first of its actual curves.
      if (analyticalModel.IsSingleCurve())
      {
        axis = analyticalModel.GetCurve();
      }
      else
      {
        var crvs = analyticalModel.GetCurves(AnalyticalCurveType.ActualCurve);
        axis = crvs[0];
      }
      return axis;
    }

    return null;
  }

  /// <summary>
  /// Accepts either an analytical model or a physical element and returns the analytical model in
  /// both cases; null in gives null out.
  /// </summary>
  internal static AnalyticalModel GetAnalyticalModel(Element element)
  {
    if (null == element) return null;

    AnalyticalModel am = null;
    if (element is AnalyticalModel)
    {
      am = (AnalyticalModel)element;
    }
    else
    {
      am = element.GetAnalyticalModel();
    }

    return am;
  }

  /// <summary>
  /// For each id that resolves to an element, adds the id given by the analytical model's
  /// GetElementId, or the input id itself when the element has no analytical model. Ids that
  /// resolve to nothing are dropped, so the output can be shorter than the input and no longer
  /// lines up with it by index. Duplicates are kept, and a null document or list gives null.
  /// </summary>
  internal static List<int> GetPhysicalModelIds(
      Document document, List<int> elementsIds)
     {
     if (elementsIds == null || document == null)
     {
     return null;
     }

     List<int> modelIds = new List<int>();

     foreach (int elementId in elementsIds)
     {
     Autodesk.Revit.DB.Element e;
     if (RevitHelpers.TryGetElement(document, elementId, out e))
     {
     Autodesk.Revit.DB.Structure.AnalyticalModel amodel;
     if (RevitHelpers.TryGetAnalyticalModel(e, out amodel))
     {
     // For an input that is itself an analytical model, this yields the id of the physical element
     // it belongs to; for a physical element, GetAnalyticalModel finds its model and this yields
     // the element's own id again.
     modelIds.Add(amodel.GetElementId().IntegerValue);
     }
     else
     {
     modelIds.Add(elementId);
     }
     }
     }

     return modelIds;
    }

/// <summary>
/// Maps each input id to an analytical model id: 0 stays 0, a boundary condition maps to its host
/// element, any other element maps to its analytical model (an analytical model maps to itself),
/// and ids that do not resolve or have no model map to -1. A null document or list gives null, and
/// an empty list gives an empty dictionary.
/// </summary>
internal static Dictionary<int, int> GetElementAnalyticalModelIds(
Document document, List<int> elementIds)
    {
        if (elementIds == null || document == null)
        {
            return null;
        }

        if (elementIds.Count == 0)
        {
            return new Dictionary<int, int>();
        }

        Dictionary<int, int> result =
       new Dictionary<int, int>(elementIds.Count);

        foreach (int elementId in elementIds)
        {
            int analyticalModelId = -1;
            int id = elementId; // for not reverse reference

            if (elementId == 0)
            {
                analyticalModelId = 0;
            }
            else
            {
                Autodesk.Revit.DB.Element e;
                if (RevitHelpers.TryGetElement(document, elementId, out e))
                {
                    // Boundary conditions are checked first, so they map to the element they are
                    // placed on rather than to an analytical model of their own.
                    if (e is BoundaryConditions)
                    {
                        analyticalModelId =
       (e as BoundaryConditions).HostElement.Id.IntegerValue;
                    }
                    else
                    {
                        Autodesk.Revit.DB.Structure.AnalyticalModel amodel;
                        if (RevitHelpers
                        .TryGetAnalyticalModel(e, out amodel))
                        {
                            analyticalModelId = amodel.Id.IntegerValue;
                        }
                    }
                }
            }

            // The indexer rather than Add means a repeated input id overwrites its earlier entry
            // instead of throwing; the value is the same either way.
            result[id] = analyticalModelId;
        }

        return result;
    }
  /// <summary>
  /// Wraps the integer in an ElementId and looks it up; returns false with a null element for a
  /// null document or an id the document does not contain.
  /// </summary>
  internal static bool TryGetElement(Document document, int elementId, out Autodesk.Revit.DB.Element element)
  {
    element = null;
    if (document == null) return false;

    var id = new ElementId(elementId);
    element = document.GetElement(id);

    return element != null;
  }

  /// <summary>
  /// Delegates to GetAnalyticalModel, so an analytical model passed in is returned as itself.
  /// </summary>
  internal static bool TryGetAnalyticalModel(Autodesk.Revit.DB.Element element,
    out Autodesk.Revit.DB.Structure.AnalyticalModel amodel)
  {
    amodel = RevitHelpers.GetAnalyticalModel(element);
    return (amodel != null);
  }

  /// <summary>
  /// Expands a selection so that physical elements and their analytical models both appear, without
  /// duplicates and in first-seen order. A boundary condition adds only its own id, an analytical
  /// model adds itself and then its physical element, and any other element adds itself and then
  /// its model. Elements without an analytical model add nothing. Returns true when at least one id
  /// was collected.
  /// </summary>
  internal static bool GetSelectedAnalAndPhyModelElementId(Document doc,
    ICollection<ElementId> elements, out List<ElementId> ids)
  {
    ids = new List<ElementId>();
    foreach (var elID in elements)
    {
      Element e = doc.GetElement(elID);
      if (e is BoundaryConditions)
      {
        ElementId id =
          (e as BoundaryConditions).Id;
        if (!ids.Contains(id))
          ids.Add(id);
      }

      else
      {
        if (e is AnalyticalModel)
        {
          AnalyticalModel am = e as AnalyticalModel;
          // The Contains checks keep ids unique when both a physical element and its analytical
          // model are in the selection; each check is a linear scan of the list.
          if (!ids.Contains(am.Id))
            ids.Add(am.Id);

          ElementId id = am.GetElementId();
          if (!ids.Contains(id))
            ids.Add(id);
        }
        else
        {
          AnalyticalModel am = e.GetAnalyticalModel();
          if (am != null)
          {
            //Physical model
            if (!ids.Contains(e.Id))
              ids.Add(e.Id);

            //Analytical model
            if (!ids.Contains(am.Id))
              ids.Add(am.Id);
          }
        }
      }
    }

    return ids.Count > 0;
  }

  /// <summary>
  /// Normalises a selection to physical element ids: a boundary condition becomes the physical
  /// element of its host model, an analytical model becomes its physical element, and any other id
  /// is kept as it is. For example, selecting a beam together with its analytical model gives the
  /// beam's id once. An empty selection returns false at once.
  /// </summary>
  internal static bool GetSelectedModelElementId(Document doc,
    ICollection<ElementId> elements, out List<int> ids)
  {
    ids = new List<int>();
    if (elements.Count == 0) return false;

    foreach (var elID in elements)
    {
      Element e = doc.GetElement(elID);
      int id = elID.IntegerValue;
      if (e is BoundaryConditions)
      {
        AnalyticalModel am =
          (e as BoundaryConditions).HostElement;
        id = am.GetElementId().IntegerValue;
      }
      else if (e is AnalyticalModel)
      {
        AnalyticalModel am = e as AnalyticalModel;
        id = am.GetElementId().IntegerValue;
      }

      if (!ids.Contains(id))
        ids.Add(id);
    }

    return ids.Count > 0;
  }

  /// <summary>
  /// Returns the ids of elements of the given class that the view's collector yields; true when
  /// there is at least one.
  /// </summary>
  internal static bool GetVisibleModelElementId(
    View view, Type type, out List<ElementId> ids)
  {
    ids = new List<ElementId>();
    var collector = new FilteredElementCollector(view.Document, view.Id);
    ElementClassFilter modelElements = new ElementClassFilter(type);
    var elems = collector.WherePasses(modelElements).ToElementIds();

    foreach (var el in elems)
    {
      ids.Add(el);
    }

    return ids.Count > 0;
  }

  /// <summary>
  /// Same as the single-type overload but matches either of two classes through an OR filter,
  /// returning integer ids.
  /// </summary>
  internal static bool GetVisibleModelElementIdNEW(
   View view, Type type1, Type type2, out List<int> ids)
  {
    ids = new List<int>();
    var collector = new FilteredElementCollector(view.Document, view.Id);
    ElementClassFilter typeNodes = new ElementClassFilter(type1);
    ElementClassFilter typeElements = new ElementClassFilter(type2);
    LogicalOrFilter modelElements = new LogicalOrFilter(typeNodes, typeElements);
    var elems = collector.WherePasses(modelElements).ToElementIds();

    foreach (var el in elems)
    {
      ids.Add(el.IntegerValue);
    }

    return ids.Count > 0;
  }

  /// <summary>
  /// Collects integer ids of visible elements of the given class, then appends the host id of every
  /// boundary condition visible in the view. No duplicate check is made here, so a host that also
  /// matches the class appears twice.
  /// </summary>
  internal static bool GetVisibleModelElementId(
    View view, Type type, out List<int> ids)
  {
    ids = new List<int>();
    var collector = new FilteredElementCollector(view.Document, view.Id);
    ElementClassFilter modelElements = new ElementClassFilter(type);
    var elems = collector.WherePasses(modelElements).ToElementIds();

    foreach (var el in elems)
    {
      ids.Add(el.IntegerValue);
    }

    // A fresh collector is needed because WherePasses adds its filter to the collector it is
    // called on; reusing the first one would require an element to match both classes at once.
    collector = new FilteredElementCollector(view.Document, view.Id);
    modelElements = new ElementClassFilter(typeof(BoundaryConditions));
    ICollection<Element> boundElems = collector.
        WherePasses(modelElements).ToElements();

    foreach (Element be in boundElems)
    {
      ElementId hostId =
        (be as BoundaryConditions).HostElement.Id;
      // A host id of -1 is the integer value of an invalid element id, so boundary conditions
      // without a host add nothing.
      if (hostId.IntegerValue != -1)
        ids.Add(hostId.IntegerValue);
    }

    return ids.Count > 0;
  }

  /// <summary>
  /// Ill second face direction, just make it one direction
  /// </summary>
  internal static bool GetSpanDirection(Autodesk.Revit.DB.Face face, XYZ vector,
    int divNum,
    out XYZ point, out double length)
  {
    point = null;
    length = 0;
    if (null == (GeometryObject)face)
    {
      return false;
    }

    // The direction is normalised so that diagLen below sets the half-length of each probe line in
    // model units.
    XYZ vector0 = vector.Normalize();
    BoundingBoxUV bb = face.GetBoundingBox();

    XYZ centPoint = face.Evaluate(0.5 * (bb.Min + bb.Max));

    XYZ p0 =face.Evaluate(bb.Min);
    XYZ p1 = face.Evaluate(bb.Max);

    double diagDis = (bb.Min).DistanceTo(bb.Max);

    // The 3D distance between the face points at the UV box corners; it is used for both the
    // default length and the probe line half-length.
    double diagLen = face.Evaluate(bb.Min).DistanceTo(face.Evaluate(bb.Max));
    double longest = double.NegativeInfinity;
    point = new XYZ(centPoint.X, centPoint.Y, centPoint.Z);
    length = 0.2 * diagLen;
    List<List<XYZ>> longestLineChains = null;

    // Each pass walks one side of the UV box in 3D: top from (Umin,Vmax) to (Umax,Vmax), right
    // down to (Umax,Vmin), bottom back to (Umin,Vmin), and left up to (Umin,Vmax). Despite their
    // names, minUV and maxUV are 3D points.
    for (int t = 0; t < 4; t++)
    {
      XYZ minUV;
      XYZ maxUV;
      // Records whether the previous chord on this side was one of the longest, so equal chords
      // next to each other extend the same chain; it resets on each side.
      bool isLinkingVertex = false;
      switch (t)
      {
        case 0:
          minUV = face.Evaluate(new UV(bb.Min.U, bb.Max.V));
          maxUV = face.Evaluate(bb.Max);
          break;
        case 1:
          minUV = face.Evaluate(bb.Max);
          maxUV = face.Evaluate(new UV(bb.Max.U, bb.Min.V));
          break;
        case 2:
          minUV = face.Evaluate(new UV(bb.Max.U, bb.Min.V));
          maxUV = face.Evaluate( bb.Min);
          break;
        case 3:
        default:
          minUV = face.Evaluate(bb.Min);
          maxUV = face.Evaluate(new UV(bb.Min.U, bb.Max.V));
          break;
      }
      
      // The step is a straight chord divided by divNum. With a side 8 long and divNum 4, the step
      // is 2 and the threshold is 1.99999; stations sit at 0, 2, 4 and 6, and the side's end point
      // is left for the next pass to start from.
      XYZ diffUV = (maxUV - minUV) / divNum;
      // Calculate Center Point
      double accumulative_Euclidean_Distance = diffUV.GetLength() - 0.00001;
      while (minUV.DistanceTo(maxUV) > accumulative_Euclidean_Distance)//max-min> scale(p-o>scale, p>scale+o)
      {
        bool intersectOnVertex = false;
        // The probe line extends diagLen both ways from the station, so it reaches across the
        // whole face from any side of the box.
        Line line = Line.CreateBound(minUV - vector0 * diagLen, minUV + vector0 * diagLen);
        //Get all cross data
        SortedList<double, XYZ> sortedPoints = new SortedList<double, XYZ>();

        EdgeArrayArrayIterator iter = face.EdgeLoops.ForwardIterator();

        while (iter.MoveNext() && !intersectOnVertex)
        {
          EdgeArray edgeArray = iter.Current as EdgeArray;
          // For cutout or void face, get the larget segment
          if (face.EdgeLoops.Size == 1 && edgeArray.Size == 4)
          {
            return true;
          }
          if (edgeArray != null)
          {
            foreach (Edge e in edgeArray)
            {
              Curve edgeCurve = e.AsCurve();
              IntersectionResultArray results;
              
              // Equal means the probe coincides with the edge; Overlap means it crosses the edge
              // at the points in results.
              SetComparisonResult result = edgeCurve.Intersect(line, out results);
              if (result == SetComparisonResult.Equal)
              {
                intersectOnVertex = true;
              }
              else if (result == SetComparisonResult.Overlap)
              {
                IntersectionResultArrayIterator set = results.ForwardIterator();
                while (set.MoveNext())
                {
                  IntersectionResult subSet = set.Current as IntersectionResult;
                  if (subSet != null)
                  {
                    XYZ intersectionPoint = subSet.XYZPoint;
                    double sortValue = intersectionPoint.DistanceTo(minUV);
                    // Two crossings at the same distance usually mean the line passes through a
                    // vertex shared by two edges; SortedList.Add would throw on the duplicate key,
                    // so the scan stops instead. The crossings gathered so far are still paired
                    // below.
                    if (sortedPoints.Keys.Contains(sortValue))
                    {
                      intersectOnVertex = true;
                      break;
                    }
                    sortedPoints.Add(sortValue, intersectionPoint);
                  }
                }
              }
              if (intersectOnVertex)
              {
                break;
              }
            }
          }

        }

        if (!sortedPoints.IsNullOrEmpty())
        {
          // Crossings are taken in pairs in order of distance from the station (0-1, 2-3, ...),
          // each pair being one chord; an odd last crossing is left unpaired.
          for (int i = 0, s = sortedPoints.Count(); i < s - 1; i += 2)
          {
            XYZ p = sortedPoints[sortedPoints.Keys.ElementAt(i)];
            XYZ p2 = sortedPoints[sortedPoints.Keys.ElementAt(i + 1)];
            double diffDistance = (p2 - p).GetLength();
            XYZ midPoint = 0.5 * (p + p2);

            bool enlargeSpan = false;
            // A strictly longer chord discards all earlier chains and starts a new one.
            if (diffDistance > longest)
            {
              longestLineChains = new List<List<XYZ>>();
              longestLineChains.Add(new List<XYZ>());
              enlargeSpan = true;
            }
            else if (!double.IsInfinity(longest) && Math.Abs(diffDistance - longest) < 0.0000000001)
            {
              if (!isLinkingVertex)
              {
                longestLineChains.Add(new List<XYZ>());
              }
              enlargeSpan = true;
            }
            else
            {
              isLinkingVertex = false;
              enlargeSpan = false;
            }
            if (enlargeSpan)
            {
              longestLineChains.Last().Add(midPoint);
              longest = diffDistance; // Update longest distance
              isLinkingVertex = true;
            }
          }
        }
        minUV += diffUV;

      }
    }



    // Among all chains, the first one with the most midpoints wins, and the returned point is the
    // average of its midpoints; the returned length is a quarter of the longest chord.
    if (!longestLineChains.IsNullOrEmpty())
    {
      int count = 0;
      List<XYZ> point2D = null;
      foreach (var lineChain in longestLineChains)
      {
        if (!lineChain.IsNullOrEmpty())
        {
          if (lineChain.Count > count)
          {
            count = lineChain.Count;
            point2D = lineChain;
          }
        }
      }

      point = new XYZ();
      foreach (XYZ p in point2D)
      {
        point += p;
      }


      point /= point2D.Count;

      
      length = 0.25 * longest; // extend for extending and finding best direction

    }

    return true;
  }

  internal static class Units
  {
    // first key is document path, second key is unit type, inner dictionary is unit sets (key is unit, value is unit rate)
    private static Dictionary<string, Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>>> unitCache;
    private static readonly object syncUnitCache = new object();
    /// <summary>
    /// The specs that SetDocumentUnits builds a storage field and a rate table for; other specs
    /// never get a cache entry.
    /// </summary>
    private static readonly List<ForgeTypeId> definedUnitType =
      new List<ForgeTypeId>
        {
            SpecTypeId.Length,
            SpecTypeId.Force,
            SpecTypeId.Moment,
            SpecTypeId.LinearForce,
            SpecTypeId.LinearMoment,
            SpecTypeId.Stress,
        };



    /// <summary>
    /// Gives "in" when the document's display unit system is imperial and "mm" otherwise; a null
    /// document gives an empty string.
    /// </summary>
    internal static string GetScaleUnit(Document doc)
    {
      if (doc == null)
      {
        return string.Empty;
      }
      if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
      {
        return "in";
      }
      else return "mm";
    }



    /// <summary>
    /// Maps external unit-type names to Revit spec ids, with several names sharing one spec; for
    /// example "I_UT_LTD_LINEAR_SURFACE" gives LinearForce. "I_UT_OTHER_BAR" returns the caller's
    /// resUnitType unchanged, and any unknown name returns null.
    /// </summary>
    internal static ForgeTypeId GetUnitType(string externalUnitType, ForgeTypeId resUnitType)
    {
      switch (externalUnitType)
      {
        case "I_UT_FORCE":
          return SpecTypeId.Force;
        case "I_UT_MOMENT":
          return SpecTypeId.Moment;
        case "I_UT_STRESS":
        case "I_UT_LINEAR_STRESS":
          return SpecTypeId.Stress;
        case "I_UT_DISPLACEMENT":
        case "I_UT_DEFORMATION":
        case "I_UT_BAR_DISPLACEMENT":
        case "I_UT_SURFACE_NODE_DISPLACEMENT":
          return SpecTypeId.Displacement;
        case "I_UT_ROTATION":
          return SpecTypeId.Rotation;
        case "I_UT_LINEAR_FORCE":
          return SpecTypeId.LinearForce;
        case "I_UT_LINEAR_MOMENT":
          return SpecTypeId.LinearMoment;
        case "I_UT_REACTION_FORCE":
          return SpecTypeId.Force;
        case "I_UT_REACTION_MOMENT":
          return SpecTypeId.Moment;
        case "I_UT_REINF_AREA_BAR":
          return SpecTypeId.ReinforcementArea;
        case "I_UT_REINF_AREA_SURFACE":
        case "I_UT_REINF_TRANS_DENSITY":
          return SpecTypeId.ReinforcementAreaPerUnitLength;
        case "I_UT_OTHER_BAR":
          return resUnitType;
        case "I_UT_LTD_LINEAR_BAR":
          return SpecTypeId.LinearForce;
        case "I_UT_LTD_CONCENTRATED_BAR":
          return SpecTypeId.Force;
        case "I_UT_LTD_LINEAR_SURFACE":
          return SpecTypeId.LinearForce;
        case "I_UT_LTD_CONCENTRATED_SURFACE":
          return SpecTypeId.Force;
        case "I_UT_LTD_LINEAR_REACTIONS":
          return SpecTypeId.LinearForce;
        case "I_UT_LTD_CONCENTRATED_REACTIONS":
          return SpecTypeId.Force;
        case "I_UT_LTD_REDUCTION_FACTOR":
          return SpecTypeId.Currency;
      }
      return null;
    }
    /// <summary>
    /// Dispatches to the label reader for the spec; a null document or a spec not listed here
    /// returns false with an empty unit and zero rounding. Currency is included so that the
    /// reduction-factor type from GetUnitType still gets a label.
    /// </summary>
    internal static bool GetUnitExternal(Document doc, ForgeTypeId unitType, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0.0;
      if (doc == null)
      {
        return false;
      }
      if (unitType == SpecTypeId.Length)
        return GetUnitLength(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.Force)
        return GetUnitForce(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.LinearForce)
        return GetUnitLinearForce(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.Moment)
        return GetUnitMoment(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.LinearMoment)
        return GetUnitLinearMoment(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.Stress)
        return GetUnitStress(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.Displacement)
        return GetUnitDisplacementDeflection(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.Rotation)
        return GetUnitRotation(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.ReinforcementArea)
        return GetUnitReinfArea(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.ReinforcementAreaPerUnitLength)
        return GetUnitLinearReinfArea(doc, out unit, out rounding);
      else if (unitType == SpecTypeId.Currency)
        return GetUnitCurrency(doc, out unit, out rounding);
      else
        return false;
    }
    /// <summary>
    /// Each label reader follows one pattern: it reads the document's format options for its spec,
    /// sets the label matching the current display unit, and copies the format accuracy into
    /// rounding. It returns true only when the unit is one of those it lists; an unlisted unit
    /// still sets rounding but returns false.
    /// </summary>
    private static bool GetUnitReinfArea(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.ReinforcementArea);

      if (fmt.GetUnitTypeId() == UnitTypeId.SquareFeet) unit = "SF";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareMeters) unit = "m²";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareInches) unit = "in²";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareCentimeters) unit = "cm²";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareMillimeters) unit = "mm²";

      rounding = fmt.Accuracy;

      return !string.IsNullOrEmpty(unit);
    }
    private static bool GetUnitLinearReinfArea(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.ReinforcementAreaPerUnitLength);
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareFeetPerFoot) unit = "ft²/ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareInchesPerFoot) unit = "in²/ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareMillimetersPerMeter) unit = "mm²/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareCentimetersPerMeter) unit = "cm²/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.SquareMetersPerMeter) unit = "m²/m";

      rounding = fmt.Accuracy;
      return !string.IsNullOrEmpty(unit);
    }
    /// <summary>
    /// The stress label list matches the stress candidates in SetDocumentUnits unit for unit.
    /// </summary>
    private static bool GetUnitStress(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.Stress);
      if (fmt.GetUnitTypeId() == UnitTypeId.Pascals) unit = "Pa";
      if (fmt.GetUnitTypeId() == UnitTypeId.Kilopascals) unit = "kPa";
      if (fmt.GetUnitTypeId() == UnitTypeId.Megapascals) unit = "MPa";
      if (fmt.GetUnitTypeId() == UnitTypeId.PoundsForcePerSquareInch) unit = "psi";
      if (fmt.GetUnitTypeId() == UnitTypeId.Bars) unit = "bar";
      if (fmt.GetUnitTypeId() == UnitTypeId.NewtonsPerSquareMeter) unit = "N/m²";
      if (fmt.GetUnitTypeId() == UnitTypeId.DekanewtonsPerSquareMeter) unit = "daN/m²";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilonewtonsPerSquareMeter) unit = "kN/m²";
      if (fmt.GetUnitTypeId() == UnitTypeId.MeganewtonsPerSquareMeter) unit = "MN/m²";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilonewtonsPerSquareCentimeter) unit = "kN/cm²";
      if (fmt.GetUnitTypeId() == UnitTypeId.NewtonsPerSquareMillimeter) unit = "N/mm²";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilonewtonsPerSquareMillimeter) unit = "kN/mm²";
      if (fmt.GetUnitTypeId() == UnitTypeId.KipsPerSquareFoot) unit = "ksf";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilogramsForcePerSquareMeter) unit = "kgf/m²";
      if (fmt.GetUnitTypeId() == UnitTypeId.TonnesForcePerSquareMeter) unit = "Tf/m²";
      if (fmt.GetUnitTypeId() == UnitTypeId.PoundsForcePerSquareFoot) unit = "psf";
      if (fmt.GetUnitTypeId() == UnitTypeId.KipsPerSquareInch) unit = "ksi";

      rounding = fmt.Accuracy;

      return !string.IsNullOrEmpty(unit);
    }
    /// <summary>
    /// Moment labels use a hyphen between the force and length parts, for example "kN-m".
    /// </summary>
    private static bool GetUnitMoment(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.Moment);
      if (fmt.GetUnitTypeId() == UnitTypeId.NewtonMeters) unit = "N-m";
      if (fmt.GetUnitTypeId() == UnitTypeId.DekanewtonMeters) unit = "daN-m";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilonewtonMeters) unit = "kN-m";
      if (fmt.GetUnitTypeId() == UnitTypeId.MeganewtonMeters) unit = "MN-m";
      if (fmt.GetUnitTypeId() == UnitTypeId.KipFeet) unit = "kip-ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilogramForceMeters) unit = "kgf-m";
      if (fmt.GetUnitTypeId() == UnitTypeId.TonneForceMeters) unit = "Tf-m";
      if (fmt.GetUnitTypeId() == UnitTypeId.PoundForceFeet) unit = "lb-ft";

      rounding = fmt.Accuracy;
      return !string.IsNullOrEmpty(unit);
    }

    /// <summary>
    /// Same pattern as the moment labels, with each unit divided by a length, for example "kN-m/m".
    /// </summary>
    private static bool GetUnitLinearMoment(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.LinearMoment);

      if (fmt.GetUnitTypeId() == UnitTypeId.NewtonMetersPerMeter) unit = "N-m/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.DekanewtonMetersPerMeter) unit = "daN-m/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilonewtonMetersPerMeter) unit = "kN-m/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.MeganewtonMetersPerMeter) unit = "MN-m/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.KipFeetPerFoot) unit = "kip-ft/ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilogramForceMetersPerMeter) unit = "kgf-m/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.TonneForceMetersPerMeter) unit = "Tf-m/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.PoundForceFeetPerFoot) unit = "lb-ft/ft";
      rounding = fmt.Accuracy;
      return !string.IsNullOrEmpty(unit);
    }
    /// <summary>
    /// Unlike the force list, this also accepts kips per inch.
    /// </summary>
    private static bool GetUnitLinearForce(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.LinearForce);

      if (fmt.GetUnitTypeId() == UnitTypeId.NewtonsPerMeter) unit = "N/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.DekanewtonsPerMeter) unit = "daN/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilonewtonsPerMeter) unit = "kN/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.MeganewtonsPerMeter) unit = "MN/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.KipsPerFoot) unit = "kip/ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilogramsForcePerMeter) unit = "kgf/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.TonnesForcePerMeter) unit = "Tf/m";
      if (fmt.GetUnitTypeId() == UnitTypeId.PoundsForcePerFoot) unit = "lb/ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.KipsPerInch) unit = "kip/in";

      rounding = fmt.Accuracy;
      return !string.IsNullOrEmpty(unit);
    }

    private static bool GetUnitForce(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.Force);

      if (fmt.GetUnitTypeId() == UnitTypeId.Newtons) unit = "N";
      if (fmt.GetUnitTypeId() == UnitTypeId.Dekanewtons) unit = "daN";
      if (fmt.GetUnitTypeId() == UnitTypeId.Kilonewtons) unit = "kN";
      if (fmt.GetUnitTypeId() == UnitTypeId.Meganewtons) unit = "MN";
      if (fmt.GetUnitTypeId() == UnitTypeId.Kips) unit = "kip";
      if (fmt.GetUnitTypeId() == UnitTypeId.KilogramsForce) unit = "kgf";
      if (fmt.GetUnitTypeId() == UnitTypeId.TonnesForce) unit = "Tf";
      if (fmt.GetUnitTypeId() == UnitTypeId.PoundsForce) unit = "lb";

      rounding = fmt.Accuracy;

      return !string.IsNullOrEmpty(unit);
    }
    /// <summary>
    /// Currency has only one unit here, shown as "-".
    /// </summary>
    private static bool GetUnitCurrency(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.Currency);
      if (fmt.GetUnitTypeId() == UnitTypeId.Currency) unit = "-";
      rounding = fmt.Accuracy;

      return !string.IsNullOrEmpty(unit);
    }
    /// <summary>
    /// Displacement reads its own format options, separate from Length; the fractional and combined
    /// formats take the label of their base unit, so FeetFractionalInches gives "ft" and
    /// MetersCentimeters gives "m".
    /// </summary>
    private static bool GetUnitDisplacementDeflection(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.Displacement);

      if (fmt.GetUnitTypeId() == UnitTypeId.Feet) unit = "ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.FeetFractionalInches) unit = "ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.Inches) unit = "in";
      if (fmt.GetUnitTypeId() == UnitTypeId.FractionalInches) unit = "in";
      if (fmt.GetUnitTypeId() == UnitTypeId.Meters) unit = "m";
      if (fmt.GetUnitTypeId() == UnitTypeId.Centimeters) unit = "cm";
      if (fmt.GetUnitTypeId() == UnitTypeId.Millimeters) unit = "mm";
      if (fmt.GetUnitTypeId() == UnitTypeId.MetersCentimeters) unit = "m";

      rounding = fmt.Accuracy;
      return !string.IsNullOrEmpty(unit);
    }
    private static bool GetUnitRotation(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.Rotation);

      if (fmt.GetUnitTypeId() == UnitTypeId.Radians) unit = "rad";
      if (fmt.GetUnitTypeId() == UnitTypeId.Gradians) unit = "grad";
      if (fmt.GetUnitTypeId() == UnitTypeId.Degrees) unit = "°";
      // Degrees-minutes gets an empty label, so this format sets rounding but makes the method
      // return false.
      if (fmt.GetUnitTypeId() == UnitTypeId.DegreesMinutes) unit = "";//DMS

      rounding = fmt.Accuracy;
      return !string.IsNullOrEmpty(unit);
    }
    /// <summary>
    /// Unlike the displacement labels, the length labels also accept decimetres.
    /// </summary>
    private static bool GetUnitLength(Document doc, out string unit, out double rounding)
    {
      unit = string.Empty;
      rounding = 0;
      if (doc == null)
      {
        return false;
      }
      var fmt = doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
      if (fmt.GetUnitTypeId() == UnitTypeId.Millimeters) unit = "mm";
      if (fmt.GetUnitTypeId() == UnitTypeId.Centimeters) unit = "cm";
      if (fmt.GetUnitTypeId() == UnitTypeId.Decimeters) unit = "dm";
      if (fmt.GetUnitTypeId() == UnitTypeId.Meters) unit = "m";
      if (fmt.GetUnitTypeId() == UnitTypeId.MetersCentimeters) unit = "m";
      if (fmt.GetUnitTypeId() == UnitTypeId.FeetFractionalInches) unit = "ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.Feet) unit = "ft";
      if (fmt.GetUnitTypeId() == UnitTypeId.Inches) unit = "in";
      if (fmt.GetUnitTypeId() == UnitTypeId.FractionalInches) unit = "in";
      rounding = fmt.Accuracy;

      return !string.IsNullOrEmpty(unit);
    }

    /// <summary>
    /// Looks up the cached rate table of one spec for the document, building the cache first if
    /// needed; a spec without a cache entry leaves units null.
    /// </summary>
    private static bool GetUnits(Autodesk.Revit.DB.Document doc, ForgeTypeId unitType, out Dictionary<ForgeTypeId, double> units)
    {
      units = null;
      if (doc == null)
      {
        return false;
      }

      Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>> docUnits = GetDocumentUnits(doc);

      if (!docUnits.IsNullOrEmpty())
      {
        docUnits.TryGetValue(unitType, out units);
      }

      return units.IsNullOrEmpty();
    }



    /// <summary>
    /// The lock covers both the check and the build, so two threads asking for the same path cannot
    /// both run SetDocumentUnits; the entry is built only the first time its path is requested.
    /// </summary>
    private static Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>> GetDocumentUnits(Document doc)
    {
      lock (syncUnitCache)
      {
        if (unitCache.IsNullOrEmpty() || !unitCache.ContainsKey(doc.PathName))
        {
          SetDocumentUnits(doc);
        }

        return unitCache[doc.PathName];
      }
    }

    /// <summary>
    /// Rebuilds the rate table for one document path, replacing any older entry. It creates a
    /// schema that exists only for this call, with one double field per spec tagged with that spec,
    /// so Entity.Set and Get with unit ids convert values between units. It then removes the schema
    /// and its entities from the document.
    /// </summary>
    private static void SetDocumentUnits(Document doc)
    {
      if (doc == null)
      {
        return;
      }


      if (unitCache == null)
      {
        unitCache = new Dictionary<string, Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>>>();
      }

      if (unitCache.ContainsKey(doc.PathName))
      {
        unitCache.Remove(doc.PathName);
      }
      unitCache.Add(doc.PathName, new Dictionary<ForgeTypeId, Dictionary<ForgeTypeId, double>>());

      // A new GUID on every call keeps this schema apart from any schema built by an earlier call.
      var builder = new SchemaBuilder(Guid.NewGuid());

      builder.SetSchemaName("DummySchema");
      foreach (ForgeTypeId unitTypeIds in definedUnitType)
      {
        if (unitTypeIds != null)
        {
          // Each field is named by the spec's string form; the same name is used below to find the
          // field and to set and read its value.
          builder.AddSimpleField(unitTypeIds.ToString(), typeof(double)).SetSpec(unitTypeIds);
        }
      }
      var schema = builder.Finish();

      var entity = new Entity(schema);
      foreach (ForgeTypeId unitType in definedUnitType)
      {
        var field = schema.GetField(unitType.ToString());
        if (field != null)
        {
          var unitList = new Dictionary<ForgeTypeId, double>();
          //'the base Unit change with unit set
          ForgeTypeId rationBase = UnitTypeId.RatioTo1;
          //set lollipp list
          List<ForgeTypeId> lollipp = new List<ForgeTypeId>();
          //getUnits from file, loop through type: length etc becasue rate between each type is unknown
          if (unitType == SpecTypeId.Length)
          {
            lollipp.Add(UnitTypeId.Millimeters);
            lollipp.Add(UnitTypeId.Centimeters);
            lollipp.Add(UnitTypeId.Decimeters);
            lollipp.Add(UnitTypeId.Meters);
            lollipp.Add(UnitTypeId.MetersCentimeters);
            lollipp.Add(UnitTypeId.FeetFractionalInches);
            lollipp.Add(UnitTypeId.Feet);
            lollipp.Add(UnitTypeId.Inches);
            lollipp.Add(UnitTypeId.FractionalInches);
          }

          if (unitType == SpecTypeId.Force)
          {
            lollipp.Add(UnitTypeId.Newtons);
            lollipp.Add(UnitTypeId.Dekanewtons);
            lollipp.Add(UnitTypeId.Kilonewtons);
            lollipp.Add(UnitTypeId.Meganewtons);
            lollipp.Add(UnitTypeId.Kips);
            lollipp.Add(UnitTypeId.KilogramsForce);
            lollipp.Add(UnitTypeId.TonnesForce);
            lollipp.Add(UnitTypeId.PoundsForce);
          }
          if (unitType == SpecTypeId.Moment)
          {
            lollipp.Add(UnitTypeId.NewtonMeters);
            lollipp.Add(UnitTypeId.DekanewtonMeters);
            lollipp.Add(UnitTypeId.KilonewtonMeters);
            lollipp.Add(UnitTypeId.MeganewtonMeters);
            lollipp.Add(UnitTypeId.KipFeet);
            lollipp.Add(UnitTypeId.KilogramForceMeters);
            lollipp.Add(UnitTypeId.TonneForceMeters);
            lollipp.Add(UnitTypeId.PoundForceFeet);
          }
          if (unitType == SpecTypeId.LinearForce)
          {
            lollipp.Add(UnitTypeId.NewtonsPerMeter);
            lollipp.Add(UnitTypeId.DekanewtonsPerMeter);
            lollipp.Add(UnitTypeId.KilonewtonsPerMeter);
            lollipp.Add(UnitTypeId.MeganewtonsPerMeter);
            lollipp.Add(UnitTypeId.KipsPerFoot);
            lollipp.Add(UnitTypeId.KilogramsForcePerMeter);
            lollipp.Add(UnitTypeId.TonnesForcePerMeter);
            lollipp.Add(UnitTypeId.PoundsForcePerFoot);
            lollipp.Add(UnitTypeId.KipsPerInch);
          }
          if (unitType == SpecTypeId.LinearMoment)
          {
            lollipp.Add(UnitTypeId.NewtonMetersPerMeter);
            lollipp.Add(UnitTypeId.DekanewtonMetersPerMeter);
            lollipp.Add(UnitTypeId.KilonewtonMetersPerMeter);
            lollipp.Add(UnitTypeId.MeganewtonMetersPerMeter);
            lollipp.Add(UnitTypeId.KipFeetPerFoot);
            lollipp.Add(UnitTypeId.KilogramForceMetersPerMeter);
            lollipp.Add(UnitTypeId.TonneForceMetersPerMeter);
            lollipp.Add(UnitTypeId.PoundForceFeetPerFoot);
          }
          if (unitType == SpecTypeId.Stress)
          {
            lollipp.Add(UnitTypeId.Pascals);
            lollipp.Add(UnitTypeId.Kilopascals);
            lollipp.Add(UnitTypeId.Megapascals);
            lollipp.Add(UnitTypeId.PoundsForcePerSquareInch);
            lollipp.Add(UnitTypeId.Bars);
            lollipp.Add(UnitTypeId.NewtonsPerSquareMeter);
            lollipp.Add(UnitTypeId.DekanewtonsPerSquareMeter);
            lollipp.Add(UnitTypeId.KilonewtonsPerSquareMeter);
            lollipp.Add(UnitTypeId.MeganewtonsPerSquareMeter);
            lollipp.Add(UnitTypeId.KilonewtonsPerSquareCentimeter);
            lollipp.Add(UnitTypeId.NewtonsPerSquareMillimeter);
            lollipp.Add(UnitTypeId.KilonewtonsPerSquareMillimeter);
            lollipp.Add(UnitTypeId.KipsPerSquareFoot);
            lollipp.Add(UnitTypeId.KilogramsForcePerSquareMeter);
            lollipp.Add(UnitTypeId.TonnesForcePerSquareMeter);
            lollipp.Add(UnitTypeId.PoundsForcePerSquareFoot);
            lollipp.Add(UnitTypeId.KipsPerSquareInch);
          }
          //end

          foreach (ForgeTypeId unitId in lollipp)
          {
            // Only units the field accepts for its spec are kept, so the candidate lists can name
            // units that do not belong to the spec without causing a conversion call.
            if (field.CompatibleUnit(unitId))
            {
              // Unit ids whose string contains "_PER_" are skipped for Force, Length and
              // Displacement, and ids without it are skipped for LinearMoment; only units that
              // pass these rules get a rate.
              if (unitId.ToString().Contains("_PER_"))
              {
                //Force metric bug
                if (unitType == SpecTypeId.Force || unitType == SpecTypeId.Length || unitType == SpecTypeId.Displacement)
                {
                  continue;
                }
              }
              else
              {
                if (unitType == SpecTypeId.LinearMoment) // no rate for linear moment
                {
                  continue;
                }
              }

              double rate = 1;
              // The first accepted unit becomes the base with rate 1. Each later rate is 1 base
              // unit expressed in that unit: with Millimeters as the base for Length, storing 1 mm
              // and reading it back in Meters gives 0.001.
              if (unitList.Count == 0)//set base uniy, the first unit contains sure
              {
                rationBase = unitId;
                rate = 1;
              }
              else
              {
                // The value is set again before every read, so each Get converts exactly one base
                // unit.
                entity.Set<double>(unitType.ToString(), 1, rationBase/*Internal: foot*/);
                rate = entity.Get<double>(unitType.ToString(), unitId);
              }

              unitList.Add(unitId, rate);
            }
          }

          // A spec whose field accepts none of the candidates still gets an empty dictionary, so
          // lookups find the key but no rates.
          unitCache[doc.PathName].Add(unitType, unitList);
        }
      }

      // The schema only served for unit conversion, so it is erased together with its entities
      // once the rates have been read.
      doc.EraseSchemaAndAllEntities(schema);
    }


    public static string GetUnitSymbol(ForgeTypeId symbol)
    {
      try
      {
        return "***";
      }
      catch
      {
      }

      return string.Empty;
    }

    /// <summary>
    /// Returns a fixed list of display units for Length, Area, Volume, Force, LinearForce,
    /// AreaForce or Moment, in the order added; any other spec gives an empty list. These lists are
    /// separate from the candidate lists used for the rate cache.
    /// </summary>
    public static List<ForgeTypeId> GetDisplayUnits(ForgeTypeId unitType)
    {
      List<ForgeTypeId> units = new List<ForgeTypeId>();
      if (unitType == SpecTypeId.Length)
      {
        units.Add(UnitTypeId.Meters);
        units.Add(UnitTypeId.Centimeters);
        units.Add(UnitTypeId.Millimeters);
        units.Add(UnitTypeId.Feet);
        units.Add(UnitTypeId.FeetFractionalInches);
      }

      if (unitType == SpecTypeId.Area)
      {
        units.Add(UnitTypeId.Acres);
        units.Add(UnitTypeId.Hectares);
        units.Add(UnitTypeId.SquareFeet);
        units.Add(UnitTypeId.SquareMeters);
        units.Add(UnitTypeId.SquareInches);
        units.Add(UnitTypeId.SquareCentimeters);
        units.Add(UnitTypeId.SquareMillimeters);
      }

      if (unitType == SpecTypeId.Volume)
      {
        units.Add(UnitTypeId.CubicYards);
        units.Add(UnitTypeId.CubicFeet);
        units.Add(UnitTypeId.CubicMeters);
        units.Add(UnitTypeId.CubicInches);
        units.Add(UnitTypeId.CubicCentimeters);
        units.Add(UnitTypeId.CubicMillimeters);
        units.Add(UnitTypeId.Liters);
        units.Add(UnitTypeId.UsGallons);
      }
      if (unitType == SpecTypeId.Force)
      {
        units.Add(UnitTypeId.Newtons);
        units.Add(UnitTypeId.Dekanewtons);
        units.Add(UnitTypeId.Kilonewtons);
        units.Add(UnitTypeId.Meganewtons);
        units.Add(UnitTypeId.Kips);
      }

      if (unitType == SpecTypeId.LinearForce)
      {
        units.Add(UnitTypeId.NewtonsPerMeter);
        units.Add(UnitTypeId.DekanewtonsPerMeter);
        units.Add(UnitTypeId.KilonewtonsPerMeter);
        units.Add(UnitTypeId.MeganewtonsPerMeter);
      }

      if (unitType == SpecTypeId.AreaForce)
      {
        units.Add(UnitTypeId.InchesOfWater60DegreesFahrenheitPer100Feet);
        units.Add(UnitTypeId.Pascals);
        units.Add(UnitTypeId.Kilopascals);
        units.Add(UnitTypeId.Megapascals);
        units.Add(UnitTypeId.PoundsForcePerSquareInch);
        units.Add(UnitTypeId.InchesOfMercury32DegreesFahrenheit);
        units.Add(UnitTypeId.MillimetersOfMercury);
        units.Add(UnitTypeId.Atmospheres);
        units.Add(UnitTypeId.Bars);
        units.Add(UnitTypeId.NewtonsPerSquareMeter);
        units.Add(UnitTypeId.DekanewtonsPerSquareMeter);
        units.Add(UnitTypeId.KilonewtonsPerSquareMeter);
        units.Add(UnitTypeId.MeganewtonsPerSquareMeter);
        units.Add(UnitTypeId.KipsPerSquareFoot);
      }

      if (unitType == SpecTypeId.Moment)
      {
        units.Add(UnitTypeId.BritishThermalUnits);
        units.Add(UnitTypeId.Calories);
        units.Add(UnitTypeId.Kilocalories);
        units.Add(UnitTypeId.Joules);
        units.Add(UnitTypeId.KilowattHours);
        units.Add(UnitTypeId.Therms);
        units.Add(UnitTypeId.NewtonMeters);
        units.Add(UnitTypeId.DekanewtonMeters);
        units.Add(UnitTypeId.KilonewtonMeters);
        units.Add(UnitTypeId.MeganewtonMeters);
      }

      return units;
    }
  }
}
