// Part 031: the steel object-model API on the native object core stand-in (stubs/NativeObjects).
using System.Text;
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.StructuralAnalysis;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Modelling;
using Xunit;
using Location = Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityPropertyId.eLocation;

namespace Tests
{
    // The steel stand-in's native core (its current document and drawings) is one per process: the classes that use it
    // run one at a time.
    [Collection("steel native core")]
    public class AdvanceSteelTests
    {
        // One row: the first object's Fx, where it meets the connection, within 50 kN either way; the second
        // object's section one of two.
        const string OneRow = "range 0 1.6.0.1 1 -50 50; list 1 1.2.0.0 0 IPE200|IPE300\n";

        /// <summary>
        /// Fx is stored only at the end location and the section name at none, so a row that reads
        /// Fx at the start finds nothing; the 7 and null are passed as they stand.
        /// </summary>
        static RuleApplicabilityObjectDescriptor Beam(double fxEnd, string section)
        {
            var beam = new RuleApplicabilityBeamDescriptor(7, null);
            beam.AddValue(new RuleApplicabilityValue(fxEnd, Unit.eUnitType.kForceUnit, RuleApplicabilityPropertyId.kFx_End));
            beam.AddValue(new RuleApplicabilityValue(section, Unit.eUnitType.kNoUnitType, RuleApplicabilityPropertyId.kSection_Name));
            return beam;
        }

        [Fact]
        public void ApplicabilityTableFromItsStoredDataValidatesAConnectionsObjects()
        {
            // Setting Data parses the text, one row per line; reading Data back gives the same
            // bytes, so the one line of OneRow becomes the one row.
            var table = new RuleApplicabilityRangeTable { Data = Encoding.UTF8.GetBytes(OneRow) };
            Assert.Equal(OneRow, Encoding.UTF8.GetString(table.Data));
            RuleApplicabilityRangeRow row = Assert.Single(table.Rows);
            // One location per object, in order: the first object is read at its end, the second
            // at its start.
            var ends = new[] { Location.kEnd, Location.kStart };

            // Worked: -20 is within -50..50 and IPE300 is in the list, so the table passes; 80 is
            // out of range and fails; HEB300 is not in the list, giving kNotPassed. HEA100 is
            // never checked because the list applies to object 1 only.
            Assert.True(table.Validate(new[] { Beam(-20, "HEA100"), Beam(0, "IPE300") }, ends));
            Assert.False(table.Validate(new[] { Beam(80, "HEA100"), Beam(0, "IPE300") }, ends));
            Assert.Equal(RuleApplicabilityCondition.eValidationResult.kNotPassed,
                row.Validate(new[] { Beam(-20, "HEA100"), Beam(0, "HEB300") }, ends));
            // Read at the start, the first object has no Fx.
            Assert.Equal(RuleApplicabilityCondition.eValidationResult.kErr_PropertyNotFound,
                row.Validate(new[] { Beam(-20, "HEA100"), Beam(0, "IPE300") }, new[] { Location.kStart, Location.kStart }));
        }

        [Fact]
        public void ApplicabilityTableRowsAndArguments()
        {
            var table = new RuleApplicabilityRangeTable { Data = Encoding.UTF8.GetBytes(OneRow) };
            RuleApplicabilityRangeRow row = table.Rows[0];
            // Null arrays give a result code rather than an exception.
            Assert.Equal(RuleApplicabilityCondition.eValidationResult.kErr_InvalidInputArrays, row.Validate(null, null));

            // After empty() there are no rows, and a table with no rows passes any input, even
            // empty arrays; after Dispose, Rows is null rather than empty.
            table.empty();
            Assert.Empty(table.Rows);
            Assert.True(table.Validate(new RuleApplicabilityObjectDescriptor[0], new Location[0]));
            table.Dispose();
            Assert.Null(table.Rows);
        }

        [Fact]
        public void ElementInfoKeepsCopiesOfItsEfforts()
        {
            var info = new NodeElemInfo();
            var effort = new Effort { ForceX = 12.5, MomentZ = -3 };
            effort.Moment = new Vector3d(1, 2, 3);
            // AddEffort keeps a copy: setting ForceX to 99 afterwards leaves the stored effort at
            // 12.5.
            info.AddEffort(effort);
            effort.ForceX = 99;
            info.AddEffort(new Effort());

            Assert.Equal(2, info.Count);
            Effort first = info.GetEffort(0);
            Assert.Equal(12.5, first.ForceX);
            // MomentZ reads 3, not -3, because assigning Moment afterwards overwrote all three
            // moment parts with (1, 2, 3).
            Assert.Equal(3.0, first.MomentZ);
            // SetEffort returns 1 when the index exists; RemoveEffort returns 0 for index 5, which
            // is past the end, and 1 for index 0, leaving one effort.
            Assert.Equal(1, info.SetEffort(1, effort));
            Assert.Equal(99.0, info.GetEffort(1).ForceX);
            Assert.Equal(0, info.RemoveEffort(5));
            Assert.Equal(1, info.RemoveEffort(0));
            Assert.Equal(1, info.Count);
            // Past the end: a wrapper with no native effort, which reads zero.
            Assert.Equal(0.0, info.GetEffort(1).ForceX);

            // Disposing a wrapper got from GetEffort makes it read zero; disposing the info
            // empties it, and GetEffort then returns null instead of an empty wrapper.
            first.Dispose();
            Assert.Equal(0.0, first.ForceX);
            info.Dispose();
            Assert.Equal(0, info.Count);
            Assert.Null(info.GetEffort(0));
        }

        /// <summary>
        /// Three CreateFrom calls join the four corners in order, and IsClosed adds the fourth side
        /// back to the origin; size 100 gives a 100 by 100 square in the XY plane.
        /// </summary>
        static Polyline3d Square(double size)
        {
            var poly = new Polyline3d();
            var corners = new[] { new Point3d(0, 0, 0), new Point3d(size, 0, 0), new Point3d(size, size, 0), new Point3d(0, size, 0) };
            for (int i = 0; i < 3; i++)
                poly.CreateFrom(corners[i], corners[i + 1], VertexInfo.kNone);
            poly.IsClosed = true;
            return poly;
        }

        [Fact]
        public void ModelObjectsMadeInATransactionAreReadBackThroughTheDatabase()
        {
            Document doc = DocumentManager.GetCurrentDocument();
            using (Transaction trans = TransactionManager.StartTransaction(doc))
            {
                // From (0,0,0) to (3000,4000,0) the length is sqrt(3000² + 4000²) = 5000, which
                // GetLength returns below.
                var beam = new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(3000, 4000, 0));
                Plate plate = Plate.Create(Square(100));
                trans.Commit();

                // Opening by ObjectId gives a new wrapper that is == to the original and has its
                // hash code, so equality follows the native object, not the wrapper reference.
                var opened = (Beam)DatabaseManager.Open(beam.GetObjectId());
                Assert.Equal(5000.0, opened.GetLength(), 9);
                Assert.True(opened == beam);
                Assert.Equal(beam.GetHashCode(), opened.GetHashCode());
                Assert.False(plate.Equals(beam));
                // 0.01 is the square's 100 × 100 = 10000 scaled by 1e-6.
                Assert.Equal(0.01, plate.GetArea(), 9);
                Assert.Equal(0.785, plate.GetWeight(), 9);

                var filter = new ClassTypeFilter();
                // RejectAllFirst clears the accepted classes so that only kBeam and its derived
                // classes pass; Next returns null once the iterator is used up.
                filter.RejectAllFirst();
                filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kBeam);
                DatabaseIterator it = DatabaseManager.GetDatabaseIterator(filter);
                int beams = it.NumberOfObjects;
                // At least one, not exactly one, because the native core is shared by the
                // collection and other tests leave their beams behind.
                Assert.True(beams >= 1);
                FilerObject next;
                while ((next = it.Next) != null)
                    Assert.IsAssignableFrom<Beam>(next);
            }
        }

        static int ObjectsInDrawing()
        {
            // A null filter counts every object in the drawing.
            return DatabaseManager.GetDatabaseIterator(null).NumberOfObjects;
        }

        [Fact]
        public void AnAbortedTransactionPutsBackWhatItFound()
        {
            int before = ObjectsInDrawing();
            using (Transaction trans = TransactionManager.StartTransaction())
            {
                new StraightBeam("IPE300", new Point3d(0, 0, 0), new Point3d(0, 0, 3000));
                Assert.Equal(before + 1, ObjectsInDrawing());
                // Abort takes out the beam made inside the transaction; the transaction below is
                // disposed without Commit, and its plate is gone too, so the count is back to
                // before both times.
                trans.Abort();
            }
            Assert.Equal(before, ObjectsInDrawing());
            using (TransactionManager.StartTransaction())
                Plate.Create(Square(10));
            Assert.Equal(before, ObjectsInDrawing());
        }

        [Fact]
        public void TheDrawingIsSavedAndReadBackThroughItsDwgDatabase()
        {
            // GetTempFileName makes an empty file; SaveAs writes the drawing there and makes it
            // the database's file name, so a later Save writes to it.
            string file = System.IO.Path.GetTempFileName();
            OpenDatabase db = DocumentManager.GetCurrentDocument().CurrentDatabase;
            using (Transaction trans = TransactionManager.StartTransaction())
            {
                new StraightBeam("HEA100", new Point3d(0, 0, 0), new Point3d(1000, 0, 0));
                trans.Commit();
            }
            int saved = ObjectsInDrawing();
            Assert.True(db.CADDatabase.SaveAs(file));
            Assert.Equal(file, db.getFileName());
            Assert.True(db.CADDatabase.Save());

            Assert.True(db.CADDatabase.Open(file));
            // Open reads the saved objects in addition to those already present, so the count
            // doubles; CloseInput succeeds only once, and a file that does not exist cannot be
            // opened.
            Assert.Equal(2 * saved, ObjectsInDrawing());
            Assert.True(db.CADDatabase.CloseInput(true));
            Assert.False(db.CADDatabase.CloseInput(true));
            Assert.False(db.CADDatabase.Open(file + ".missing"));
        }

        [Fact]
        public void ANodeKeepsTheEffortsOfItsElements()
        {
            var node = new Node();
            var info = new NodeElemInfo();
            info.AddEffort(new Effort { ForceZ = -40 });
            node.AddElementInfo(info);
            // Index 0 addresses the element info added first, read at its start node; an effort
            // added through the key goes into that same info, so its count becomes 2.
            var key = new NodeElemKey(0, Node.eNodeElemEnd.StartNode);

            Assert.True(key.IsValid);
            Assert.Equal(-40.0, node.GetEffort(key, 0).ForceZ);
            Assert.Equal(1, node.AddEffort(key, new Effort { MomentX = 2 }));
            Assert.Equal(2, node.GetEffortLength(key));
            Assert.Equal(2, node.GetElementInfo(key).Count);
            // Index 1 has no element info, so no effort is found; a key with end NotSet is never
            // valid.
            Assert.Null(node.GetEffort(new NodeElemKey(1, Node.eNodeElemEnd.EndNode), 0));
            Assert.False(new NodeElemKey(0, Node.eNodeElemEnd.NotSet).IsValid);
        }

        [Fact]
        public void ADisposedWrapperHasANullIdAndOpensNothing()
        {
            var beam = new StraightBeam("IPE100", new Point3d(0, 0, 0), new Point3d(100, 0, 0));
            var id = beam.GetObjectId();
            var again = DatabaseManager.Open(id);
            // Dispose clears only this wrapper: its id becomes null and it no longer equals
            // another wrapper, while the object itself still opens by the id saved before.
            beam.Dispose();

            Assert.True(beam.GetObjectId().IsNull());
            Assert.False(beam == again);
            Assert.NotNull(DatabaseManager.Open(id));
            Assert.Null(DatabaseManager.Open(beam.GetObjectId()));
        }

        [Fact]
        public void ABoltPatternAndAWeldJoinABeamAndAPlate()
        {
            using (Transaction trans = TransactionManager.StartTransaction())
            {
                var beam = new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(2000, 0, 0));
                Plate plate = Plate.Create(Square(200));
                // The bolt pattern and the weld take the objects they join as drivers, in the
                // given order, and each joined object then lists them among its drivens.
                var bolts = new CircleScrewBoltPattern(new Point3d(100, 100, 0), 50, 4, new FilerObject[] { beam, plate });
                var weld = new WeldPoint(new Point3d(0, 0, 0), new FilerObject[] { beam, plate });
                trans.Commit();

                Assert.Equal(new[] { beam.GetObjectId(), plate.GetObjectId() }, bolts.Drivers);
                Assert.Contains(weld.GetObjectId(), beam.Drivens);
                // Opening by id returns the concrete class, not the FilerObject base.
                var opened = DatabaseManager.Open(bolts.GetObjectId());
                Assert.IsType<CircleScrewBoltPattern>(opened);
                Assert.True(opened.IsKindOf(FilerObject.eObjectType.kBoltPattern));
                Assert.IsType<WeldPoint>(DatabaseManager.Open(weld.GetObjectId()));
            }
        }
    }
}
