/*
 * Wraps an alignment stored in a Revit document as a DirectShape element whose category id matches
 * a fixed constant, and gives typed access to its stored data and geometry. Creation and update
 * turn AlignmentData into a RevitAlignmentData and write its curves, points and transform into a
 * DirectShapeType, a DirectShapeLibrary definition and a DirectShape instance. They then record
 * GUID, JSON, stationing units, name, description and displayed stations on that element. An
 * Alignment instance holds only the Document and ElementId, so every property re-reads the element
 * and checks it is still valid. Each geometric query rebuilds a scaled Alignment3d from the stored
 * JSON and disposes it when the query ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// An Alignment element in Revit
    /// </summary>
    public class Alignment
    {
        /// <summary>
        /// Raw integer ids used only through casts to BuiltInCategory and BuiltInParameter, or
        /// compared with Category.Id.IntegerValue, so they must stay in step with the category and
        /// parameters the element is created with.
        /// </summary>
        private const int AlignmentCategoryId = -2001012;
        private const int AlignmentNameParam = -1155214;
        private const int AlignmentDescriptionParam = -1155213;
        private const int AlignmentDisplayedStartStationParam = -1155212;
        private const int AlignmentDisplayedEndStationParam = -1155211;

        #region Revit Operations
        /// <summary>
        /// Instances come only from the static factory methods, which always set both Document and
        /// AlignmentId; no public way exists to build an unbound Alignment.
        /// </summary>
        private Alignment()
        {
        }
        /// <summary>
        /// Create a Alignment.
        /// </summary>
        /// <param name="document">The queried Document.</param>
        /// <param name="alignmentData">The Alignment data.</param>
        /// <returns>The created Alignment.</returns>
        internal static Alignment CreateAlignment(Document document, AlignmentData alignmentData)
        {
            // Arguments are checked before the document, so a null document reports "document"
            // even when alignmentData is also null.
            if (document == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("document");
            }

            if (alignmentData == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("alignmentData");
            }

            if (!Utilities.IsSupportedDocument(document))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("unsupported document");
            }

            // All element creation and data writing happen in CreateAlignmentElement; this method
            // only wraps the resulting element id with the document that owns it.
            DirectShape ds1 = CreateAlignmentElement(document, alignmentData);

            // A null DirectShape is passed on to the caller as a null Alignment instead of an
            // exception.
            if (ds1 == null)
            {
                return null;
            }

            return new Alignment() { Document = document, AlignmentId = ds1.Id };
        }
        /// <summary>
        /// The check is structural: the element must be a DirectShape and its category id must
        /// equal AlignmentCategoryId. A null element fails the type test and returns false, and so
        /// does a DirectShape with no category; no stored GUID or JSON is looked at here.
        /// </summary>
        public static bool IsValid(Element element)
        {
            if (!(element is DirectShape))
            {
                return false;
            }

            // Category can be null on a DirectShape, so it is tested before its Id is read.
            Category c = element.Category;
            if (c == null)
            {
                return false;
            }

            return (c.Id.IntegerValue == AlignmentCategoryId);
        }

        /// <summary>
        /// Query a Document and return all the Alignments.
        /// </summary>
        /// <param name="document">The queried Document.</param>
        /// <returns>The Alignments collection.</returns>
        public static ICollection<Alignment> GetAlignments(Document document)
        {
            // Each element returned by the document-wide alignment filter goes through
            // Get(Element), so elements whose stored GUID is null or empty are skipped rather than
            // added as null.
            ICollection<Alignment> alignments = new List<Alignment>();
            // A null view id gives the document-wide variant of the shared alignment filter; the
            // View overload passes a real view id to limit the search.
            FilteredElementCollector alignmentsCollector = Utilities.AlignmentFilter(document, null);
            foreach (Element alignmentElement in alignmentsCollector.ToElements())
            {
                Alignment alignment = Get(alignmentElement);
                if (alignment != null)
                {
                    alignments.Add(alignment);
                }
            }

            return alignments;
        }

        /// <summary>
        /// Query a View and return all the Alignments.
        /// </summary>
        /// <param name="view">The queried View.</param>
        /// <returns>The Alignments collection.</returns>
        public static ICollection<Alignment> GetAlignments(View view)
        {
            ICollection<Alignment> alignments = new List<Alignment>();
            // Same loop as the Document overload, but the filter gets the view's document and id,
            // so view.Document is read before any check of view.
            FilteredElementCollector alignmentsCollector = Utilities.AlignmentFilter(view.Document, view.Id);
            foreach (Element alignmentElement in alignmentsCollector.ToElements())
            {
                Alignment alignment = Get(alignmentElement);
                if (alignment != null)
                {
                    alignments.Add(alignment);
                }
            }

            return alignments;
        }

        /// <summary>
        /// Get an Alignment.
        /// </summary>
        /// <param name="document">The queried Document.</param>
        /// <param name="guid">The Guid of the Alignment.</param>
        /// <returns>The Alignment.</returns>
        public static Alignment Get(Document document, Guid guid)
        {
            // Guards match CreateAlignment: null document, then unsupported document, each raising
            // a Revit exception before any collector is built.
            if (document == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("document");
            }

            if (!Utilities.IsSupportedDocument(document))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("unsupported document");
            }

            FilteredElementCollector alignmentsCollector = Utilities.AlignmentFilter(document, null);
            foreach (Element alignmentElement in alignmentsCollector.ToElements())
            {
                // The Guid is turned into text with ToString and compared with each element's
                // stored GUID string, so a match needs the stored text to have the same format;
                // the first element that matches wins and later duplicates are ignored.
                string foundGuid = AlignmentSchema.GetGUID(alignmentElement);
                if (guid.ToString().CompareTo(foundGuid) == 0)
                {
                    return new Alignment() { Document = document, AlignmentId = alignmentElement.Id };
                }
            }

            // Null, not an exception, means no alignment element in the document stores this GUID.
            return null;
        }

        /// <summary>
        /// Returns an Alignment for an element.
        /// </summary>
        /// <param name="alignmentElement">The element representing an alignment.</param>
        /// <returns>The Alignment.</returns>
        public static Alignment Get(Element alignmentElement)
        {
            // Unlike the static IsValid, this throws for an element that is not an alignment, so
            // callers that might pass other elements must test first.
            if (!IsValid(alignmentElement))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(
                  "Invalid alignment element.",
                  "alignmentElement");
            }

            // An element can pass IsValid but have no stored GUID; that case returns null, which
            // GetAlignments uses to skip it.
            string foundGuidStr = AlignmentSchema.GetGUID(alignmentElement);
            if (string.IsNullOrEmpty(foundGuidStr))
            {
                return null;
            }

            // The result is found by a fresh GUID search of the element's document, not built from
            // alignmentElement directly, so if several elements share a GUID the first match is
            // returned. A stored string that cannot be parsed throws from the Guid constructor.
            return Get(alignmentElement.Document, new Guid(foundGuidStr));
        }
        /// <summary>
        /// Reports whether the units recorded on the element when its geometry was last written
        /// still match the document's stationing units; UpdateAlignment uses it to decide whether
        /// an unchanged alignment must still be rewritten.
        /// </summary>
        internal static bool MatchesDocumentStationingUnits(Element alignmentElement)
        {
            // The stored units string is wrapped in a ForgeTypeId so it can be compared with
            // NameEquals rather than by exact identifier text.
            Autodesk.Revit.DB.ForgeTypeId alignmentUnitType =
                new Autodesk.Revit.DB.ForgeTypeId(AlignmentSchema.GetGeometryStationingUnits(alignmentElement));
            Autodesk.Revit.DB.ForgeTypeId documentUnitType = Utilities.GetStationingUnitsType(alignmentElement.Document);
            return alignmentUnitType.NameEquals(documentUnitType);
        }

        /// <summary>
        /// Update a Alignment.
        /// </summary>
        /// <param name="document">The queried Document.</param>
        /// <param name="data">The AlignmentData of Alignment being updated.</param>
        internal static void UpdateAlignment(Document document, AlignmentData data)
        {
            // Updates the existing alignment whose GUID matches the one carried by the converted
            // input data; it is an in-place rewrite of type shape, instance geometry and stored
            // values, and it never creates a new element.
            if (document == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("document");
            }

            if (data == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("data");
            }

            if (!Utilities.IsSupportedDocument(document))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Unsupported document");
            }

            // The input is converted first because the GUID used for the lookup is read from the
            // converted data, not from the raw AlignmentData.
            RevitAlignmentData revitData = new RevitAlignmentData(document, data);
            Alignment existingAlignment = Get(document, new Guid(revitData.GUID));
            // A GUID with no matching element is ignored silently rather than reported, so callers
            // cannot tell an update from a no-op.
            if (existingAlignment == null)
            {
                return;
            }

            DirectShape ds =
              existingAlignment.Element as DirectShape;
            DirectShapeType type =
              document.GetElement(ds.GetTypeId()) as DirectShapeType;

            if (ds == null || type == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
            }

            // The existing state is rebuilt in AlignmentData form for comparison: the JSON is
            // taken as stored, and the displayed stations stored on the element are turned back
            // into distances, because the input carries distances and the element carries
            // stations.
            AlignmentData existingData = new AlignmentData();
            existingData.JSON = AlignmentSchema.GetJSON(ds);
            existingData.DisplayedStartDistance =
              Utilities.GetDistanceAtStation(ds, existingAlignment.DisplayedStartStation);
            existingData.DisplayedEndDistance =
              Utilities.GetDistanceAtStation(ds, existingAlignment.DisplayedEndStation);

            // The rewrite is skipped only when the data is equal and the units still match. If the
            // document's stationing units changed, for example, equal data is still written again
            // so the stored stations and units follow the document.
            if (existingData.Equals(data) && MatchesDocumentStationingUnits(ds))
            {
                return;
            }

            // update the type shape
            ViewShapeBuilder viewShapeBuilder =
              new ViewShapeBuilder(DirectShapeTargetViewType.DrawingSheet);
            // The 2D type curves and points are collected in a ViewShapeBuilder aimed at
            // DrawingSheet views; each item is cast with as, so the lists are expected to hold
            // Curve and Point objects respectively.
            foreach (GeometryObject go in revitData.TypeCurves2d)
            {
                viewShapeBuilder.AddCurve(go as Curve);
            }

            foreach (GeometryObject go in revitData.Points2d)
            {
                viewShapeBuilder.AddPoint(go as Autodesk.Revit.DB.Point);
            }

            type.SetShape(viewShapeBuilder);

            // The 3D shape is set from one list with the 3D points first and the 3D type curves
            // after, the reverse of the order CreateAlignmentElement appends them.
            type.SetShape(
                new List<GeometryObject>(
                    new List<GeometryObject>(revitData.Points3d).Concat(revitData.TypeCurves3d)));

            // update the instance geometry
            string schemaGuid = revitData.GUID;
            // The library entry for this GUID is added only when none is found, since
            // CreateAlignmentElement already registered one when the element was made.
            DirectShapeLibrary lib = DirectShapeLibrary.GetDirectShapeLibrary(document);
            if (lib.FindDefinitionType(schemaGuid) == ElementId.InvalidElementId)
            {
                lib.AddDefinitionType(schemaGuid, type.Id);
            }

            // The instance shape is regenerated from the library definition under the GUID and the
            // new instance transform, and then replaces the DirectShape's current geometry.
            IList<GeometryObject> instanceGeometry =
              DirectShape.CreateGeometryInstance(document, schemaGuid, revitData.InstanceTrf);
            ds.SetShape(instanceGeometry);

            // update entity data
            AlignmentSchema.SetGeometryStationingUnits(ds, Utilities.GetStationingUnitsType(document).TypeId);
            // The stored values are written in the same order as in CreateAlignmentElement, so the
            // two paths leave an element in the same state for the same input.
            AlignmentSchema.SetJSON(ds, revitData.JSON);
            AlignmentSchema.SetGUID(ds, revitData.GUID);
            AlignmentCell.SetName(ds, revitData.Name);
            AlignmentCell.SetDescription(ds, revitData.Description);
            // The displayed range arrives as distances and is stored as stations by converting
            // each one through Utilities.GetStationAtDistance on ds.
            AlignmentCell.SetDisplayedStartStation(ds,
              Utilities.GetStationAtDistance(ds, revitData.DisplayedStartDistance));
            AlignmentCell.SetDisplayedEndStation(ds,
              Utilities.GetStationAtDistance(ds, revitData.DisplayedEndDistance));
        }

        /// <summary>
        /// Create a DirectShape for an alignment.
        /// </summary>
        /// <param name="doc">The document to create the DirectShape.</param>
        /// <param name="alignmentData">The input data.</param>
        /// <returns>The created DirectShape.</returns>
        private static DirectShape CreateAlignmentElement(Document doc, AlignmentData alignmentData)
        {
            // Builds a brand-new alignment: a DirectShapeType holding the shapes, a library
            // definition keyed by the data's GUID, a locked DirectShape instance of that type, and
            // the stored values. Nothing here checks for an existing alignment with the same GUID;
            // UpdateAlignment is the path for changing one.
            RevitAlignmentData revitData = new RevitAlignmentData(doc, alignmentData);

            // create type and shape data
            string alignmentTypeName = Autodesk.Revit.DB.Infrastructure.Properties.Resources.AlignmentTypeName;

            // AllowDuplicateNames is turned off for the new type, which shares the resource type
            // name with every other alignment type.
            DirectShapeTypeOptions tyepOptions = new DirectShapeTypeOptions();
            tyepOptions.AllowDuplicateNames = false;
            DirectShapeType type = DirectShapeType.Create(doc, alignmentTypeName, new ElementId((BuiltInCategory)AlignmentCategoryId), tyepOptions);

            // Model views get the 3D type curves and points, while DrawingSheet views get the 2D
            // sets, so each view kind shows its own representation of the same alignment.
            type.AppendShape(new List<GeometryObject>(revitData.TypeCurves3d), DirectShapeTargetViewType.Model);

            type.AppendShape(new List<GeometryObject>(revitData.Points3d), DirectShapeTargetViewType.Model);

            type.AppendShape(new List<GeometryObject>(revitData.TypeCurves2d), DirectShapeTargetViewType.DrawingSheet);
            type.AppendShape(new List<GeometryObject>(revitData.Points2d), DirectShapeTargetViewType.DrawingSheet);

            string schemaGuid = revitData.GUID;
            DirectShapeLibrary lib = DirectShapeLibrary.GetDirectShapeLibrary(doc);
            // The definition is registered unconditionally here, unlike UpdateAlignment, which
            // first checks FindDefinitionType.
            lib.AddDefinitionType(schemaGuid, type.Id);

            // The instance is created from the library definition keyed by the GUID, with the
            // category forced to the alignment category so that the static IsValid accepts it.
            DirectShape ds =
                DirectShape.CreateElementInstance(
                          doc, type.Id, new ElementId((BuiltInCategory)AlignmentCategoryId), schemaGuid, revitData.InstanceTrf);

            // The application id and application data id are fixed resource values, so every
            // alignment created here carries the same pair.
            ds.ApplicationId = Autodesk.Revit.DB.Infrastructure.Properties.Resources.DefaultAlignmentApplicationId;
            ds.ApplicationDataId = Autodesk.Revit.DB.Infrastructure.Properties.Resources.DefaultAlignmentApplicationDataId;

            // The options are fetched, changed and written back with SetOptions; edits to the
            // returned object alone would not reach the element.
            DirectShapeOptions options = ds.GetOptions();

            // Once created the alignment element should never be changed.
            options.AllowsChangeTypeId = false;
            options.AllowsCopy = false;
            options.AllowsLock = false;
            options.AllowsMove = false;
            // The linear presentation type and tagging along the curve are the only capabilities
            // turned on; change of type, copy, lock and move are all turned off.
            options.PresentationType = PresentationTypeInternal.Linear;
            options.AllowsTagAlongCurve = true;
            ds.SetOptions(options);

            // set entity values on the ds
            AlignmentSchema.SetGeometryStationingUnits(ds, Utilities.GetStationingUnitsType(doc).TypeId);
            AlignmentSchema.SetJSON(ds, revitData.JSON);
            AlignmentSchema.SetGUID(ds, revitData.GUID);
            AlignmentCell.SetName(ds, revitData.Name);
            AlignmentCell.SetDescription(ds, revitData.Description);
            AlignmentCell.SetDisplayedStartStation(ds,
              Utilities.GetStationAtDistance(ds, revitData.DisplayedStartDistance));
            AlignmentCell.SetDisplayedEndStation(ds,
              Utilities.GetStationAtDistance(ds, revitData.DisplayedEndDistance));

            return ds;
        }

        /// <summary>
        /// Starts as InvalidElementId and is set only by the factory methods; Element resolves it
        /// against Document each time it is read.
        /// </summary>
        private ElementId AlignmentId = ElementId.InvalidElementId;
        #endregion

        #region Geometry Access
        /// <summary>
        /// Returns the Element of the Alignment.
        /// </summary>
        public Element Element
        {
            // The null-conditional gives null when Document is unset, and GetElement gives null
            // for a deleted element, so Element can be null and callers must go through IsValid
            // first.
            get { return this.Document?.GetElement(AlignmentId); }
        }
        private Document Document { get; set; }
        /// <summary>
        /// Instance validity needs both a supported document and a live element that still passes
        /// the static DirectShape and category check; since the element is looked up on every call,
        /// a deleted or changed element turns an existing wrapper invalid.
        /// </summary>
        public bool IsValid()
        {
            if (!Utilities.IsSupportedDocument(this.Document))
            {
                return false;
            }

            return IsValid(this.Element);
        }

        #endregion

        #region Decomposition

        /// <summary>
        /// The GUID of the Alignment
        /// </summary>
        public Guid GUID
        {
            get
            {
                // Every property in this region starts with the same IsValid check and throws
                // InvalidOperationException instead of returning a default when the wrapper has
                // gone stale.
                if (!IsValid())
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
                }

                // The stored string is parsed on each read, so malformed stored text throws from
                // the Guid constructor rather than being cached.
                return new Guid(AlignmentSchema.GetGUID(this.Element));
            }
        }

        /// <summary>
        /// Returns Parameter for RVT.Parameter that stores the Alignment's user defined Name
        /// </summary>
        public string Name
        {
            get
            {
                if (!IsValid())
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
                }

                // Name and Description are read as string parameters through the raw parameter ids
                // cast to BuiltInParameter, the same parameters filled by AlignmentCell.SetName
                // and SetDescription.
                return this.Element.get_Parameter((BuiltInParameter)AlignmentNameParam).AsString();
            }
        }

        /// <summary>
        /// Returns Parameter for RVT.Parameter that stores the arbitrary note about the Alignment
        /// </summary>
        public string Description
        {
            get
            {
                if (!IsValid())
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
                }

                return this.Element.get_Parameter((BuiltInParameter)AlignmentDescriptionParam).AsString();
            }
        }

        /// <summary>
        /// Returns the Station on the Alignment where it's overall actual data begins
        /// </summary>
        public double StartStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
                }

                // StartStation and EndStation come from Utilities computing over the whole
                // alignment, while the Displayed pair come from stored parameters and can cover a
                // smaller range.
                return Utilities.GetAlignmentStartStation(this.Element);
            }
        }

        /// <summary>
        /// Returns the Station on the Alignment where it's overall actual data ends
        /// </summary>
        public double EndStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
                }

                return Utilities.GetAlignmentEndStation(this.Element);
            }
        }

        /// <summary>
        /// Returns the Station on the Alignment where its displayed part begins
        /// </summary>
        public double DisplayedStartStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
                }

                // These double parameters hold the stations written by AlignmentCell during create
                // or update; the range they form is the one every station argument in the
                // evaluation methods is checked against.
                return this.Element.get_Parameter((BuiltInParameter)AlignmentDisplayedStartStationParam).AsDouble();
            }
        }

        /// <summary>
        /// Returns the Station on the Alignment where its displayed part ends
        /// </summary>
        public double DisplayedEndStation
        {
            get
            {
                if (!IsValid())
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Invalid alignment");
                }

                return this.Element.get_Parameter((BuiltInParameter)AlignmentDisplayedEndStationParam).AsDouble();
            }
        }

        /// <summary>
        /// Returns the endpoints of the displayed horizontal curves of the alignment.
        /// </summary>
        /// <returns>Each endpoint holds its station and its previous and next
        /// curve types.</returns>
        public IList<HorizontalCurveEndpoint> GetDisplayedHorizontalCurveEndpoints()
        {
            // Unlike the properties, this method does not call IsValid first; it reads the stored
            // JSON straight from Element and scales it into an Alignment3d that the using block
            // disposes on return.
            using (Aec.AlignmentCLR.Alignment3d alignment =
                RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                // The displayed range is converted from stations to distances because the
                // curve-end search works along distance.
                double distance1 = alignment.GetDistanceAtStation(this.DisplayedStartStation);
                double distance2 = alignment.GetDistanceAtStation(this.DisplayedEndStation);
                // Curve ends are gathered between the distances of the displayed start and end
                // stations, so endpoints outside the displayed range are left out; tuple position
                // 2 (the point) is not carried into the result, and the distance becomes a station.
                IList<Tuple<double, Aec.AlignmentCLR.Vec3d, Aec.AlignmentCLR.HCurveType, Aec.AlignmentCLR.HCurveType>> eps =
                    RevitAlignmentData.GetDisplayedHorizontalCurveEndsData(alignment, distance1, distance2);

                IList<HorizontalCurveEndpoint> endpoints = new List<HorizontalCurveEndpoint>();
                foreach (Tuple<double, Aec.AlignmentCLR.Vec3d, Aec.AlignmentCLR.HCurveType, Aec.AlignmentCLR.HCurveType> ep in eps)
                {
                    HorizontalCurveEndpoint endpoint = new HorizontalCurveEndpoint();
                    // Each endpoint's distance is converted back to a station on the same scaled
                    // alignment, and the Aec curve types before and after it are mapped to
                    // HorizontalCurveEndpoint's own curve type values.
                    endpoint.Station = alignment.GetStationAtDistance(ep.Item1);
                    endpoint.PreviousCurveType = HorizontalCurveEndpoint.ToHorizontalCurveType(ep.Item3);
                    endpoint.NextCurveType = HorizontalCurveEndpoint.ToHorizontalCurveType(ep.Item4);
                    endpoints.Add(endpoint);
                }

                return endpoints;
            }
        }

        #endregion

        #region Alignment Access/Evaluation
        /// <summary>
        /// Get the station closest to the point. This method resolves ties by selecting the smallest such station.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>The closest station.</returns>
        public double GetClosestStation(XYZ point)
        {
            // Both closest-point queries call ValuesByPoint and return a different output of it;
            // neither checks the input point against the displayed range, so the result can lie
            // anywhere the service returns.
            using (Aec.AlignmentCLR.Alignment3d alignment =
              RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                double distance;
                XYZ closestPoint;
                double station;
                // Any status other than Success becomes one generic InvalidOperationException; the
                // status value itself is not passed on.
                AlignmentServiceStatus res = AlignmentServer.ValuesByPoint(alignment, this.Document, point, out distance, out closestPoint, out station);
                if (res != AlignmentServiceStatus.Success)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                return station;
            }
        }

        /// <summary>
        /// Get the point on the alignment closest to the passed in point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>The closest point.</returns>
        public XYZ GetClosestPoint(XYZ point)
        {
            using (Aec.AlignmentCLR.Alignment3d alignment =
              RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                double distance;
                XYZ closestPoint;
                double station;
                // Same service call as GetClosestStation; here closestPoint is returned and the
                // station and distance outputs are discarded.
                AlignmentServiceStatus res = AlignmentServer.ValuesByPoint(alignment, this.Document, point, out distance, out closestPoint, out station);
                if (res != AlignmentServiceStatus.Success)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                return closestPoint;
            }
        }

        /// <summary>
        /// Get the point on the alignment for the passed in station.
        /// </summary>
        /// <param name="station">The station.</param>
        /// <returns>The point at the station.</returns>
        public XYZ GetPointAtStation(double station)
        {
            using (Aec.AlignmentCLR.Alignment3d alignment =
              RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                // Stations outside the displayed range are rejected before any evaluation. With a
                // displayed range of 100 to 500, station 600 or 50 throws ArgumentException, while
                // 100 and 500 themselves pass.
                if (MathComparisonUtils.IsGreaterThan(station, this.DisplayedEndStation) ||
                    MathComparisonUtils.IsLessThan(station, this.DisplayedStartStation))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Argument is out of bounds.", "station");
                }

                XYZ point;
                double distance;
                // ValuesByStation also gives the distance along the alignment, which this method
                // discards and GetDistance uses.
                AlignmentServiceStatus res = AlignmentServer.ValuesByStation(alignment, this.Document, station, out point, out distance);
                if (res != AlignmentServiceStatus.Success)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                return point;
            }
        }

        /// <summary>
        /// Gets the distance from one station to another.
        /// </summary>
        /// <param name="fromStation">The starting station.</param>
        /// <param name="toStation">The ending station.</param>
        /// <returns>The distance. Be mindful of the sign of the distance. A negative distance simply results from
        /// fromStation's distance being greater than toStation's distance.</returns>
        public double GetDistance(double fromStation, double toStation)
        {
            using (Aec.AlignmentCLR.Alignment3d alignment =
              RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                // Each station is checked on its own and named in its own exception, so the
                // message shows which argument was out of range.
                if (MathComparisonUtils.IsGreaterThan(fromStation, this.DisplayedEndStation) ||
                    MathComparisonUtils.IsLessThan(fromStation, this.DisplayedStartStation))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Argument is out of bounds.", "fromStation");
                }

                if (MathComparisonUtils.IsGreaterThan(toStation, this.DisplayedEndStation) ||
                    MathComparisonUtils.IsLessThan(toStation, this.DisplayedStartStation))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Argument is out of bounds.", "toStation");
                }

                XYZ fromPoint;
                double fromDistance;
                AlignmentServiceStatus res = AlignmentServer.ValuesByStation(alignment, this.Document, fromStation, out fromPoint, out fromDistance);
                if (res != AlignmentServiceStatus.Success)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                XYZ toPoint;
                double toDistance;
                res = AlignmentServer.ValuesByStation(alignment, this.Document, toStation, out toPoint, out toDistance);
                if (res != AlignmentServiceStatus.Success)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                // The result is the difference of the two distances along the alignment, not of
                // the station values. If fromStation maps to distance 150 and toStation to
                // distance 50, the result is 50 − 150 = −100, and swapping them gives +100.
                return toDistance - fromDistance;
            }
        }

        /// <summary>
        /// Gets the parameterized location of the station on the vertical alignment.
        /// </summary>
        /// <param name="alignment">The alignment.</param>
        /// <param name="station">The station.</param>
        /// <param name="vCurve">The vertical curve at the station.</param>
        /// <param name="param">The parameter on the vertical curve.</param>
        /// <returns>True if the parameter was found; otherwise, false.</returns>
        private bool GetVerticalParam(Aec.AlignmentCLR.Alignment3d alignment, double station,
          ref Aec.AlignmentCLR.VCurve vCurve, ref double param)
        {
            // Finds the vertical curve under a station and its parameter on that curve, filling
            // the ref arguments; true only when every step succeeds and the parameter lies in 0 to
            // 1. A missing vertical alignment throws, while other failures return false for the
            // caller to handle.
            Aec.AlignmentCLR.VAlignment vAlign = alignment.Vertical;
            if (vAlign == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
            }

            XYZ point;
            double distance;
            // The station is first turned into a 3D point and a distance along the alignment; the
            // distance chooses the vertical curve and the point's Z gives the elevation.
            AlignmentServiceStatus res = AlignmentServer.ValuesByStation(alignment, this.Document, station, out point, out distance);
            if (res != AlignmentServiceStatus.Success)
            {
                return false;
            }

            // vCurve is filled in place by GetCurveAtDistance, which is why the caller must pass
            // an already built VCurve.
            Aec.AlignmentCLR.StatusCode status = alignment.Vertical.GetCurveAtDistance(distance, vCurve);
            if (status != Aec.AlignmentCLR.StatusCode.Success)
            {
                return false;
            }

            // The vertical curve lives in a plane of distance along the alignment against
            // elevation, so the query point is built as X = distance and Y = Z of the 3D point.
            Aec.AlignmentCLR.Vec2d elevationPlaneVector = new Aec.AlignmentCLR.Vec2d();
            elevationPlaneVector.X = distance;
            elevationPlaneVector.Y = point.Z;
            bool b = vCurve.GetParamAtPoint(elevationPlaneVector, ref param, null);
            // A parameter outside 0 to 1 means the point was not placed within the chosen curve,
            // and is treated as failure just like a false return.
            if (!b || param < 0.0 || param > 1.0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the tangent vector of the vertical curve at the given station.
        /// </summary>
        /// <param name="station">The station.</param>
        /// <returns>The XYZ vector. The Z coordinate is 0.</returns>
        public XYZ GetVCurveTangentAtStation(double station)
        {
            using (Aec.AlignmentCLR.Alignment3d alignment =
              RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, this.DisplayedEndStation) ||
                    MathComparisonUtils.IsLessThan(station, this.DisplayedStartStation))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Argument is out of bounds.", "station");
                }

                // The VCurve and parameter are set up for GetVerticalParam to fill; the starting
                // value −1 is outside the accepted range, so it is never used unless the call
                // succeeds.
                Aec.AlignmentCLR.VCurve vCurve = new Aec.AlignmentCLR.VCurve();
                double param = -1.0;
                if (!GetVerticalParam(alignment, station, ref vCurve, ref param))
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                Aec.AlignmentCLR.Vec2d tangent = new Aec.AlignmentCLR.Vec2d();
                // The tangent is in the distance-elevation plane of the vertical curve, so X holds
                // the along-alignment part and Y the elevation part; it is copied without
                // normalizing, unlike the horizontal tangent.
                bool b = vCurve.GetTangent(param, tangent);
                if (!b)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                XYZ xyzVec = new XYZ(tangent.X, tangent.Y, 0);

                return xyzVec;
            }
        }

        /// <summary>
        /// Gets the normal vector of the vertical curve at the given station.
        /// </summary>
        /// <param name="station">The station.</param>
        /// <returns>The XYZ vector. The Z coordinate is 0.</returns>
        public XYZ GetVCurveNormalAtStation(double station)
        {
            using (Aec.AlignmentCLR.Alignment3d alignment =
              RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, this.DisplayedEndStation) ||
                    MathComparisonUtils.IsLessThan(station, this.DisplayedStartStation))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Argument is out of bounds.", "station");
                }

                Aec.AlignmentCLR.VCurve vCurve = new Aec.AlignmentCLR.VCurve();
                double param = -1.0;
                if (!GetVerticalParam(alignment, station, ref vCurve, ref param))
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                Aec.AlignmentCLR.Vec2d normal = new Aec.AlignmentCLR.Vec2d();
                // Same path as GetVCurveTangentAtStation, but the curve's normal at the parameter
                // is returned, again in the distance-elevation plane and not normalized.
                bool b = vCurve.GetNormal(param, normal);
                if (!b)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                XYZ xyzVec = new XYZ(normal.X, normal.Y, 0);

                return xyzVec;
            }
        }

        /// <summary>
        /// Gets the normalized tangent vector at the given station, in the direction of the alignment.
        /// </summary>
        /// <param name="station">The station.</param>
        /// <returns>The XYZ vector. The Z coordinate is 0.</returns>
        public XYZ GetHCurveTangentAtStation(double station)
        {
            using (Aec.AlignmentCLR.Alignment3d alignment =
            RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, this.DisplayedEndStation) ||
                    MathComparisonUtils.IsLessThan(station, this.DisplayedStartStation))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Argument is out of bounds.", "station");
                }

                // The horizontal queries go straight to the Alignment3d by distance instead of
                // through AlignmentServer; pos is filled but unused, and only the tangent output
                // matters.
                double distance = alignment.GetDistanceAtStation(station);
                Aec.AlignmentCLR.Vec3d pos = new Aec.AlignmentCLR.Vec3d();
                Aec.AlignmentCLR.Vec3d tangent = new Aec.AlignmentCLR.Vec3d();
                Aec.AlignmentCLR.StatusCode status = alignment.GetPointAtDistance(distance, pos, tangent, null);
                if (status != Aec.AlignmentCLR.StatusCode.Success)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                // The Z part is dropped before Normalize, so the result is a unit vector in plan
                // even where the alignment rises or falls; a tangent of (3, 0, 4), for example,
                // becomes (1, 0, 0).
                XYZ xyzVec = new XYZ(tangent.X, tangent.Y, 0);

                return xyzVec.Normalize();
            }
        }

        /// <summary>
        /// Gets the normalized normal vector at the given station, in the normal direction of the alignment.
        /// </summary>
        /// <param name="station">The station.</param>
        /// <returns>The XYZ vector. The Z coordinate is 0.</returns>
        public XYZ GetHCurveNormalAtStation(double station)
        {
            using (Aec.AlignmentCLR.Alignment3d alignment =
            RevitAlignmentData.GetScaledAlignment(AlignmentSchema.GetJSON(this.Element)))
            {
                if (MathComparisonUtils.IsGreaterThan(station, this.DisplayedEndStation) ||
                    MathComparisonUtils.IsLessThan(station, this.DisplayedStartStation))
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Argument is out of bounds.", "station");
                }

                double distance = alignment.GetDistanceAtStation(station);
                Aec.AlignmentCLR.Vec3d pos = new Aec.AlignmentCLR.Vec3d();
                Aec.AlignmentCLR.Vec3d tangent = new Aec.AlignmentCLR.Vec3d();
                Aec.AlignmentCLR.StatusCode status = alignment.GetPointAtDistance(distance, pos, tangent, null);
                if (status != Aec.AlignmentCLR.StatusCode.Success)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error getting alignment data.");
                }

                // The perpendicular is taken from the full 3D tangent by
                // Alignment3d.GetPerpendicular, and only then is Z dropped and the vector
                // normalized, matching the plan-only form of GetHCurveTangentAtStation.
                Aec.AlignmentCLR.Vec3d normal = Aec.AlignmentCLR.Alignment3d.GetPerpendicular(tangent);

                XYZ xyzVec = new XYZ(normal.X, normal.Y, 0);

                return xyzVec.Normalize();
            }
        }
        #endregion
    }
}
