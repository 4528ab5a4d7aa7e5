// Part 005: an alignment made from its JSON file in a document, read back, evaluated and labelled.
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Infrastructure;

namespace Examples
{
    static class AlignmentsExample
    {
        public static void Run()
        {
            // The data folder is found one level above the program's base directory, so the
            // example must run from a folder that sits beside examples.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "examples", "alignment");
            Document document = Document.Open(Path.Combine(folder, "site.json"));
            // Element id 1 is cast to View, which throws InvalidCastException if it is another
            // kind of element.
            View view = (View)document.GetElement(new ElementId(1));
            var server = new AlignmentServer();
            Console.WriteLine("{0}: {1}", server.GetName(), server.GetDescription());
            // Execute builds the alignment in the document from the JSON text. Single below then
            // throws unless exactly one alignment exists.
            server.Execute(document, File.ReadAllText(Path.Combine(folder, "main-street.json")));

            Alignment alignment = Alignment.GetAlignments(document).Single();
            // Revit's internal length unit is the foot, so one metre is 1/0.3048 ≈ 3.2808 internal
            // units. Dividing by metre turns feet into metres, and multiplying turns metres into
            // feet.
            const double metre = 1 / 0.3048;
            Console.WriteLine("{0} ({1}), {2}: stations {3:F2} to {4:F2} m", alignment.Name, alignment.Description, alignment.GUID,
                alignment.StartStation / metre, alignment.EndStation / metre);
            foreach (HorizontalCurveEndpoint endpoint in alignment.GetDisplayedHorizontalCurveEndpoints())
                Console.WriteLine("  {0} | {1} at station {2:F2} m", endpoint.PreviousCurveType, endpoint.NextCurveType, endpoint.Station / metre);

            // 1050 m goes in as 1050 × 3.2808 ≈ 3444.9 ft, and the point's coordinates are divided
            // back into metres for printing.
            XYZ point = alignment.GetPointAtStation(1050 * metre);
            Console.WriteLine("station 1050 m lies at ({0:F2}, {1:F2}, {2:F2}) m", point.X / metre, point.Y / metre, point.Z / metre);
            XYZ tangent = alignment.GetHCurveTangentAtStation(1150 * metre);
            Console.WriteLine("on the arc, at station 1150 m, the alignment heads ({0:F3}, {1:F3})", tangent.X, tangent.Y);
            Console.WriteLine("the point (160, 10) m is nearest station {0:F2} m", alignment.GetClosestStation(new XYZ(160 * metre, 10 * metre, 0)) / metre);

            // The interval is also in feet: 50 m ≈ 164.04 ft.
            var options = new AlignmentStationLabelSetOptions { TypeId = AlignmentStationLabel.CreateRecommendedTypeForSet(document), Interval = 50 * metre };
            var labels = AlignmentStationLabel.CreateSet(alignment, view, options);
            // Label stations are printed in metres, rounded to whole numbers by F0.
            Console.WriteLine("labels every 50 m: {0}", string.Join(", ", labels.Select(l => (l.Station / metre).ToString("F0"))));
        }
    }
}
