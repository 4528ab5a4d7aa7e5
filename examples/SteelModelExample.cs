// Parts 031 and 020: a beam and a plate (its area and weight) made in a transaction, read back through the database
// manager and an iterator, the drawing saved as a DWG and read back through 020.
using System;
using System.IO;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace Examples
{
    static class SteelModelExample
    {
        public static void Run()
        {
            Document doc = DocumentManager.GetCurrentDocument();
            var contour = new Polyline3d();
            var corners = new[] { new Point3d(0, 0, 0), new Point3d(200, 0, 0), new Point3d(200, 100, 0), new Point3d(0, 100, 0) };
            // Only three calls are made, for corners 0→1, 1→2 and 2→3, which keeps i + 1 within
            // the four corners. The edge from corner 3 back to 0 is left to IsClosed.
            for (int i = 0; i < 3; i++)
                contour.CreateFrom(corners[i], corners[i + 1], VertexInfo.kNone);
            contour.IsClosed = true;

            // The beam and plate are made while the transaction is open. They are read back after
            // Commit, still inside the using block.
            using (Transaction trans = TransactionManager.StartTransaction(doc))
            {
                var beam = new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(6000, 0, 0));
                Plate plate = Plate.Create(contour);
                trans.Commit();
                // The length comes from a fresh DatabaseManager.Open of the beam's id, cast to
                // Beam, not from the beam object. The cast throws if the id opens another type.
                Console.WriteLine("beam {0}: length {1}", beam.GetObjectId().AsOldId(), ((Beam)DatabaseManager.Open(beam.GetObjectId())).GetLength());
                Console.WriteLine("plate {0}: area {1} m2, weight {2} kg", plate.GetObjectId().AsOldId(), plate.GetArea(), plate.GetWeight());
            }

            // A null argument is passed. The loop below relies on each read of Next giving the
            // following object and ending on null.
            DatabaseIterator objects = DatabaseManager.GetDatabaseIterator(null);
            Console.WriteLine("the drawing holds {0} objects:", objects.NumberOfObjects);
            FilerObject next;
            while ((next = objects.Next) != null)
                Console.WriteLine("  {0} {1}", next.GetObjectId().AsOldId(), next.Type());

            string file = Path.Combine(Path.GetTempPath(), "steel-model.dwg");
            OpenDatabase db = doc.CurrentDatabase;
            Console.WriteLine("saved as {0}: {1}", file, db.CADDatabase.SaveAs(file));
            // The object count after Open comes from a new iterator, because the first one has
            // already been run to its end.
            Console.WriteLine("read back into the drawing: {0}, then {1} objects", db.CADDatabase.Open(file), DatabaseManager.GetDatabaseIterator(null).NumberOfObjects);
        }
    }
}
