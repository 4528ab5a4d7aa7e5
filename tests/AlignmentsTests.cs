// Part 005: alignments made by the alignment server from their JSON, read, evaluated and labelled.
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Infrastructure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a fresh document with one
    /// alignment made from Json.
    /// </summary>
    public class AlignmentsTests
    {
        /// <summary>
        /// M turns metres into feet, since one foot is 0.3048 m: the JSON is in metres and every
        /// expected value is multiplied by M.
        /// </summary>
        private const double M = 1 / 0.3048;
        private const double Tolerance = 1e-6;

        // A line of 100 m east, then a quarter circle of radius 50 m to the left; stations from 1000 m, rising 5 %.
        private const string Json = @"{""Name"": ""Main Street"", ""Description"": ""Line then arc"", ""GUID"": ""6b1e3c2a-4d5f-4a7b-9c8d-0e1f2a3b4c5d"",
            ""StartStation"": 1000, ""Horizontal"": [{""Type"": ""Line"", ""Start"": [0, 0], ""End"": [100, 0]},
            {""Type"": ""Arc"", ""Start"": [100, 0], ""End"": [150, 50], ""Center"": [100, 50]}],
            ""Vertical"": [{""Start"": [0, 10], ""End"": [200, 20]}]}";

        /// <summary>
        /// End station: 1000 m start, plus the 100 m line, plus the quarter arc 50 × π/2 = 25π ≈
        /// 78.54 m, giving about 1178.54 m.
        /// </summary>
        private static readonly double EndStation = (1100 + 25 * Math.PI) * M;

        private readonly Document document;
        private readonly View view;
        private readonly Alignment alignment;

        public AlignmentsTests()
        {
            // The model is written to a temp file only to be opened, and deleted once opened;
            // element 1 is the view and element 2 the label type used below.
            string model = Path.GetTempFileName();
            File.WriteAllText(model, @"{""Title"": ""Site"", ""Elements"": [{""Id"": 1, ""Class"": ""View"", ""Name"": ""Plan""},
                {""Id"": 2, ""Class"": ""SpotDimensionType"", ""Name"": ""Station"", ""Properties"": {""Category"": -2001016}}]}");
            document = Document.Open(model);
            File.Delete(model);
            view = (View)document.GetElement(new ElementId(1));
            alignment = new AlignmentServer().Execute(document, Json);
        }

        private static void Near(XYZ expected, XYZ actual)
        {
            // Points are compared by the length of their difference, so all three coordinates must
            // agree within 1e-6 feet.
            Assert.True((expected - actual).GetLength() < Tolerance, $"expected ({expected.X}, {expected.Y}, {expected.Z}), got ({actual.X}, {actual.Y}, {actual.Z})");
        }

        [Fact]
        public void ServerMakesAnAlignmentThatIsFoundAndRead()
        {
            Alignment found = Assert.Single(Alignment.GetAlignments(document));
            Assert.Equal(alignment.Element.Id, found.Element.Id);
            // Look-up by GUID and by element both reach the one alignment; an unknown GUID gives
            // null.
            Assert.Equal(found.Element.Id, Alignment.Get(document, new Guid("6b1e3c2a-4d5f-4a7b-9c8d-0e1f2a3b4c5d")).Element.Id);
            Assert.Equal(found.Element.Id, Alignment.Get(found.Element).Element.Id);
            Assert.True(found.IsValid());
            Assert.Equal(new Guid("6b1e3c2a-4d5f-4a7b-9c8d-0e1f2a3b4c5d"), found.GUID);
            Assert.Equal("Main Street", found.Name);
            Assert.Equal("Line then arc", found.Description);
            Assert.Equal(1000 * M, found.StartStation, 6);
            Assert.Equal(EndStation, found.EndStation, 6);
            Assert.Equal(1000 * M, found.DisplayedStartStation, 6);
            Assert.Equal(EndStation, found.DisplayedEndStation, 6);
            Assert.Null(Alignment.Get(document, Guid.NewGuid()));

            Assert.Single(Alignment.GetAlignments(view));
            // Hiding that category in the view removes the alignment from the view's list, while
            // the document still has it.
            view.SetCategoryHidden(new ElementId(-2001012), true);
            Assert.Empty(Alignment.GetAlignments(view));
        }

        [Fact]
        public void ServerUpdatesTheAlignmentOfTheSameGuid()
        {
            // The GUID written in capitals, the JSON run twice: both runs update the one alignment.
            string longer = Json.Replace("Main Street", "High Street").Replace("[100, 0]", "[120, 0]").Replace("[100, 50]", "[120, 50]").Replace("[150, 50]", "[170, 50]")
                .Replace("6b1e3c2a-4d5f-4a7b-9c8d-0e1f2a3b4c5d", "6B1E3C2A-4D5F-4A7B-9C8D-0E1F2A3B4C5D");
            // Only the line's end and the arc's points move, so the line becomes 120 m and the end
            // station rises by 20 m; the GUID matches regardless of case, so both runs update the
            // first alignment.
            new AlignmentServer().Execute(document, longer);
            Alignment updated = new AlignmentServer().Execute(document, longer);

            Assert.Equal(alignment.Element.Id, updated.Element.Id);
            Assert.Single(Alignment.GetAlignments(document));
            Assert.Equal("High Street", updated.Name);
            Assert.Equal(EndStation + 20 * M, updated.DisplayedEndStation, 6);
            // Station 1120 m is 120 m from the start, at the line's end (120, 0); the profile
            // rises 10 m over 200 m, so its elevation is 10 + 0.05 × 120 = 16 m.
            Near(new XYZ(120 * M, 0, 16 * M), updated.GetPointAtStation(1120 * M));
        }

        [Fact]
        public void PointsStationsAndDistancesAreInModelCoordinates()
        {
            // Station 1050 m is 50 m along the line: elevation 10 + 0.05 × 50 = 12.5 m.
            Near(new XYZ(50 * M, 0, 12.5 * M), alignment.GetPointAtStation(1050 * M));
            // 12.5π m into the arc is 12.5π / 50 = π/4 of turn; the arc starts at angle -π/2 about
            // the centre (100, 50) and turns left, so it reaches -π/4.
            double angle = Math.PI / 4 - Math.PI / 2;
            Near(new XYZ((100 + 50 * Math.Cos(angle)) * M, (50 + 50 * Math.Sin(angle)) * M, (10 + 0.05 * (100 + 12.5 * Math.PI)) * M),
                alignment.GetPointAtStation((1100 + 12.5 * Math.PI) * M));

            // The query's Z is ignored: (50, 10) projects onto the line at (50, 0), and the
            // closest point comes back at the profile's elevation there.
            Assert.Equal(1050 * M, alignment.GetClosestStation(new XYZ(50 * M, 10 * M, 0)), 6);
            Near(new XYZ(50 * M, 0, 12.5 * M), alignment.GetClosestPoint(new XYZ(50 * M, 10 * M, 0)));
            // From the centre, (160, 10) lies at offset (60, -40); the angle swept from the arc's
            // start direction (0, -1) is atan2(60, 40), so the station is 1100 m plus 50 times
            // that.
            Assert.Equal((1100 + 50 * Math.Atan2(60, 40)) * M, alignment.GetClosestStation(new XYZ(160 * M, 10 * M, 0)), 6);

            // Distance is the second station minus the first, so going back from 1130 to 1050
            // gives -80.
            Assert.Equal(-80 * M, alignment.GetDistance(1130 * M, 1050 * M), 6);
            // A station below the start or past the end throws.
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => alignment.GetPointAtStation(999 * M));
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => alignment.GetDistance(1050 * M, EndStation + 1));
        }

        [Fact]
        public void TangentsAndNormalsFollowTheCurves()
        {
            // On the line the tangent points east and the normal is the tangent turned a quarter
            // to the left; 50 m into a radius-50 arc the direction has turned 1 radian.
            Near(new XYZ(1, 0, 0), alignment.GetHCurveTangentAtStation(1050 * M));
            Near(new XYZ(0, 1, 0), alignment.GetHCurveNormalAtStation(1050 * M));
            Near(new XYZ(Math.Cos(1), Math.Sin(1), 0), alignment.GetHCurveTangentAtStation(1150 * M));
            Near(new XYZ(-Math.Sin(1), Math.Cos(1), 0), alignment.GetHCurveNormalAtStation(1150 * M));

            // Vertical vectors lie in the (distance, elevation) plane: the 5 % grade (1, 0.05)
            // normalised, and its left-turned normal.
            double length = Math.Sqrt(1 + 0.05 * 0.05);
            Near(new XYZ(1 / length, 0.05 / length, 0), alignment.GetVCurveTangentAtStation(1050 * M));
            Near(new XYZ(-0.05 / length, 1 / length, 0), alignment.GetVCurveNormalAtStation(1050 * M));
        }

        [Fact]
        public void CurveEndpointsCarryTheirStationsAndCurveTypes()
        {
            var endpoints = alignment.GetDisplayedHorizontalCurveEndpoints();

            // Endpoints sit at the start, at the line–arc joint and at the end; there is no curve
            // before the first or after the last, which reads Unknown.
            Assert.Equal(new[] { 1000 * M, 1100 * M, EndStation }.Select(s => Math.Round(s, 6)), endpoints.Select(e => Math.Round(e.Station, 6)));
            Assert.Equal("Unknown Line Arc", string.Join(" ", endpoints.Select(e => e.PreviousCurveType)));
            Assert.Equal("Line Arc Unknown", string.Join(" ", endpoints.Select(e => e.NextCurveType)));
        }

        [Fact]
        public void LabelIsMadeOnItsAlignmentAndKeepsItsStationInRange()
        {
            // Element 2 is the spot dimension type from the model, so it can type a label.
            var label = AlignmentStationLabel.Create(alignment, view, new AlignmentStationLabelOptions(1050 * M) { TypeId = new ElementId(2) });

            Assert.Equal(1050 * M, label.Station, 6);
            Assert.Equal(alignment.Element.Id, label.AlignmentId);
            Assert.Equal(2, label.Element.GetTypeId().IntegerValue);
            Assert.Equal(label.Element.Id, Assert.Single(AlignmentStationLabel.GetAlignmentStationLabels(alignment)).Element.Id);
            Assert.True(AlignmentStationLabel.Get(label.Element).IsValid());

            // The end station itself is allowed; a station past it throws and leaves the old value
            // in place.
            label.Station = EndStation;
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => label.Station = EndStation + 1);
            Assert.Equal(EndStation, label.Station, 6);
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() =>
                AlignmentStationLabel.Create(alignment, view, new AlignmentStationLabelOptions(1050 * M) { TypeId = new ElementId(1) }));
            Assert.Throws<Autodesk.Revit.Exceptions.InvalidOperationException>(() => AlignmentStationLabel.Get(view));
        }

        [Fact]
        public void LabelSetIsClampedToTheDisplayedRange()
        {
            ElementId typeId = AlignmentStationLabel.CreateRecommendedTypeForSet(document);
            // The type made for sets is both valid and recommended, while element 2 is valid but
            // not recommended for sets.
            Assert.True(AlignmentStationLabel.IsValidType(document.GetElement(typeId)));
            Assert.True(AlignmentStationLabel.IsRecommendedTypeForSet(document.GetElement(typeId)));
            Assert.True(AlignmentStationLabel.IsValidType(document.GetElement(new ElementId(2))));
            Assert.False(AlignmentStationLabel.IsRecommendedTypeForSet(document.GetElement(new ElementId(2))));

            // 900..2000 m is clamped to the displayed 1000..≈1178.54 m; every 50 m gives 1000,
            // 1050, 1100 and 1150, as 1200 is past the end and the end itself gets no label.
            var labels = AlignmentStationLabel.CreateSet(alignment, view, new AlignmentStationLabelSetOptions { TypeId = typeId, StartStation = 900 * M, EndStation = 2000 * M, Interval = 50 * M });

            Assert.Equal(new[] { 1000.0, 1050, 1100, 1150 }, labels.Select(l => Math.Round(l.Station / M, 6)));
            Assert.Equal(4, AlignmentStationLabel.GetAlignmentStationLabels(alignment, view.Id).Count);
            // Left at their defaults, the other options give two labels.
            Assert.Equal(2, AlignmentStationLabel.CreateSet(alignment, view, new AlignmentStationLabelSetOptions { TypeId = typeId }).Count);
        }

        [Fact]
        public void LabelSetRefusesAMissingTypeATooSmallIntervalAndAnInvertedRange()
        {
            ElementId typeId = AlignmentStationLabel.CreateRecommendedTypeForSet(document);
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => AlignmentStationLabel.CreateSet(alignment, view, new AlignmentStationLabelSetOptions()));
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() =>
                AlignmentStationLabel.CreateSet(alignment, view, new AlignmentStationLabelSetOptions { TypeId = typeId, Interval = 0.5 }));
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() =>
                AlignmentStationLabel.CreateSet(alignment, view, new AlignmentStationLabelSetOptions { TypeId = typeId, StartStation = 1150 * M, EndStation = 1050 * M }));
            // The refused calls leave no labels behind.
            Assert.Empty(AlignmentStationLabel.GetAlignmentStationLabels(alignment));
        }

        [Fact]
        public void OnlyAlignmentsAreTakenAndOnlyReadableCurvesMakeOne()
        {
            // A view is no alignment: IsValid returns false, while Get throws.
            Assert.False(Alignment.IsValid(view));
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => Alignment.Get(view));
            Assert.Throws<Autodesk.Revit.Exceptions.InvalidOperationException>(() =>
                new AlignmentServer().Execute(document, Json.Replace("6b1e3c2a", "00000000").Replace("\"Arc\"", "\"Spiral\"")));
            Assert.Single(Alignment.GetAlignments(document));
        }
    }
}
