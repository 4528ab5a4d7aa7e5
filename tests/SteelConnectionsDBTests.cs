// Part 018: the steel model attached to a host document (its core, as far as it is in the build).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.Worksharing;
using Xunit;
using Point3d = Autodesk.AdvanceSteel.Geometry.Point3d;
using SteelModelManager = Autodesk.SteelConnectionsDB.SteelModelManager;

namespace Tests
{
    // The steel stand-in's native core (its current document and drawings) is one per process: the classes that use it
    // run one at a time.
    [Collection("steel native core")]
    public class SteelConnectionsDBTests
    {
        static string Posts(Action action)
        {
            // Console.Out is process-wide, so everything any code writes while the action runs is
            // captured. The finally block restores the previous writer even when the action
            // throws. Without it, later tests would keep writing into a discarded StringWriter.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        /// <summary>
        /// The environment variable is read at the moment of each assertion. The first half runs
        /// with it unset and the second half sets it, which is why the two halves expect different
        /// posts for the same calls.
        /// </summary>
        [Fact]
        public void FailedAssertionPostsAWarningWithTheExceptionsMessagesAndTheStackTraceOnlyWhenErrorMessagesAreOn()
        {
            // The inner exception gives the expected text its second line. The warning lists the
            // outer message and then the inner one, each under its own label.
            var error = new InvalidOperationException("outer", new ArgumentException("inner"));
            // A passing condition posts nothing, so its message must not appear in the captured
            // output.
            Assert.DoesNotContain("never posted", Posts(() => SCAssert.Assert(true, "never posted")));

            // With error messages off, a failed assertion still posts its warning together with a
            // stack trace. The trace names this test file, and no "[debug info]" lines appear.
            string posts = Posts(() => SCAssert.Assert(false, error));
            Assert.Contains("[debug warning] Steel Connections: \nExceptionMessage:outer\nInnerExceptionMessage:inner\n", posts);
            Assert.Contains("SteelConnectionsDBTests.cs:", posts);
            Assert.DoesNotContain("[debug info]", posts);
            // With the variable unset, the handler's Assert posts nothing that names the source
            // file it was given.
            Assert.DoesNotContain("core.cpp", Posts(() => new AssertHandler().Assert("engine", "core.cpp", 7)));

            // Setting the variable affects the whole process. The finally block sets it back to
            // null, which removes it, so tests that run later see it unset again.
            Environment.SetEnvironmentVariable("STEEL_ERROR_MESSAGES", "1");
            try
            {
                posts = Posts(() => SCAssert.Assert(false, "no beam"));
                Assert.Contains("[debug warning] Steel Connections: no beam\n", posts);
                // With error messages on, the stack trace is posted as a separate "[debug info]"
                // line after the warning.
                Assert.Contains("[debug info] Steel Connections: Cyborg: Assertion stack trace:", posts);
                // The handler formats its text as the message, "on Actual line:", the line number,
                // and then the file name in parentheses; this call gives "engine", 7 and
                // "core.cpp".
                Assert.Contains("[debug info] SteelCore: SteelConnectionsCore: engine on Actual line: 7 (core.cpp:",
                    Posts(() => new AssertHandler().Assert("engine", "core.cpp", 7)));
            }
            finally { Environment.SetEnvironmentVariable("STEEL_ERROR_MESSAGES", null); }
        }
    
        [Fact]
        public void TheStartRegistersTheHostsForceProviderWhichReadsEndForcesInKilonewtonsAndACacheKeepsThem()
        {
            // An empty script only starts and stops the host, so the output shows just the startup
            // report.
            Assert.Contains("started Steel Connections DB: Succeeded", HostRunner.Run(""));

            var document = Document.New("Frame");
            var model = document.AddElement(new AnalyticalModel());
            // Values are stored in internal units. The force provider converts them back, so 12.5
            // kN and -3 kN·m must come out unchanged within 9 decimal places.
            model.get_Parameter(BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_START_FORCE_X).Set(UnitUtils.ConvertToInternalUnits(12.5, UnitTypeId.Kilonewtons));
            model.get_Parameter(BuiltInParameter.STRUCTURAL_ANALYTICAL_MODEL_END_MOMENT_Z).Set(UnitUtils.ConvertToInternalUnits(-3, UnitTypeId.KilonewtonMeters));
            var beam = document.AddElement(new FamilyInstance());
            // The beam reaches its analytical model through this property, which holds the model's
            // integer id. The provider follows it to read the parameters set above.
            beam.Properties["AnalyticalModel"] = model.Id.IntegerValue;
            // The manager is a single shared instance. Whatever OnStartup registers stays
            // registered until OnShutdown, so the finally block must always run.
            var manager = ForceProviderAddInManager.GetInstance();
            var application = new SteelConnectionsDBApplication();
            var host = new ControlledApplication();
            application.OnStartup(host);
            try
            {
                // f starts at 99 so that each call can be seen to overwrite it.
                double f = 99;
                // The host's provider offers exactly one result path, the empty string, and every
                // query below uses it.
                Assert.Equal(new List<string> { "" }, manager.GetForcePaths("Revit", document));
                Assert.True(manager.GetForce("Revit", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(12.5, f, 9);
                Assert.True(manager.GetForce("Revit", "", document, beam.Id, ForceId.MzEnd, ref f));
                Assert.Equal(-3, f, 9);
                // An unregistered provider name returns false and leaves f as it was, still -3
                // from the previous call.
                Assert.False(manager.GetForce("Robot", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(-3, f, 9);

                var cache = new CachedForcePropviderAddIn("Snapshot");
                // Filling from an unknown provider fails. Filling from the host's provider copies
                // the forces of the listed beams into the cache.
                Assert.False(cache.FillPathsAndDataFrom("Robot", new List<ElementId> { beam.Id }, document));
                Assert.True(cache.FillPathsAndDataFrom("Revit", new List<ElementId> { beam.Id }, document));
                manager.RegisterAddIn(cache);
                // Once the analytical model is disabled, the live provider gives false and sets f
                // to 0. This differs from an unknown provider, which leaves f untouched.
                model.Properties["Enabled"] = false;
                Assert.False(manager.GetForce("Revit", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(0, f);
                // The cache still answers 12.5 from the values it copied before the model was
                // disabled.
                Assert.True(manager.GetForce("Snapshot", "", document, beam.Id, ForceId.FxStart, ref f));
                Assert.Equal(12.5, f, 9);
                // Only elements passed to FillPathsAndDataFrom are in the cache. The model's own
                // id was not passed, so the query fails.
                Assert.False(manager.GetForce("Snapshot", "", document, model.Id, ForceId.FxStart, ref f));
                Assert.Contains("Snapshot", manager.GetAddInNames());
                // The cache is deregistered inside the try block so the shared manager holds no
                // trace of this test afterwards.
                manager.DeregisterAddIn(cache);
            }
            finally { application.OnShutdown(host); }
            // OnShutdown deregisters the provider that OnStartup added, so the manager no longer
            // knows the "Revit" name.
            Assert.Null(manager.GetAddIn("Revit"));
        }
    
        [Fact]
        public void ABeamIsDrawnByItsSystemLineInFeetWhosePieceKeepsItsIdThroughTheObjectsCache()
        {
            var rvtDoc = Document.New("Frame");
            var steelDoc = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument();
            // Steel objects can only be created inside a transaction on the steel document, and it
            // is committed at the end so the beam stays.
            using (var trans = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction(steelDoc))
            {
                // The points are in millimetres. The beam runs 6096 mm along X.
                var beam = new Autodesk.AdvanceSteel.Modelling.StraightBeam("HEA200",
                    new Autodesk.AdvanceSteel.Geometry.Point3d(0, 0, 0), new Autodesk.AdvanceSteel.Geometry.Point3d(6096, 0, 0));
                IList<GeometryObject> fine, medium, coarse;
                Transform trf;
                // No cached history is passed, so the graphics are built from scratch. The
                // returned history records the id given to each piece.
                var first = SteelGraphicsUtilities.GetGraphics(rvtDoc, beam, out fine, out medium, out coarse, out trf, null, true, true);
                var line = Assert.IsType<Line>(Assert.Single(coarse));
                // The coarse level is just the system line, in feet. 6096 mm / 304.8 mm per foot =
                // 20 ft, so the end point is (20, 0, 0).
                Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(20, 0, 0)));
                Assert.Single(fine);
                Assert.True(trf.Origin.IsAlmostEqualTo(XYZ.Zero));

                // The history is saved on the beam and read back. The second GetGraphics call
                // takes it as the cache, so pieces keep the ids they were first given.
                AsyncRvtDataSerializer.SaveGraphicalData(beam, first);
                var cached = AsyncRvtDataSerializer.LoadGraphicalData(beam);
                var again = SteelGraphicsUtilities.GetGraphics(rvtDoc, beam, out fine, out medium, out coarse, out trf, cached, true, true);
                Assert.Equal(first.Pieces["SystemLine"], again.Pieces["SystemLine"]);

                // a task that gave the sub-elements new ids: the cache takes them
                Guid newId = Guid.NewGuid();
                // Adapt rewrites every id found as a key in the map to its value. Ids that are not
                // in the map are kept.
                cached.Adapt(new Dictionary<Guid, Guid> { { first.Pieces["SystemLine"], newId } });
                Assert.Equal(newId, cached.Pieces["SystemLine"]);
                trans.Commit();
            }
        }

        [Fact]
        public void AnObjectWithNothingToDrawGivesNoGraphicsAndAnAssertionOnlyWhenAsked()
        {
            var steelDoc = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument();
            using (var trans = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction(steelDoc))
            {
                var contour = new Autodesk.AdvanceSteel.Geometry.Polyline3d();
                var corners = new[] { new Autodesk.AdvanceSteel.Geometry.Point3d(0, 0, 0), new Autodesk.AdvanceSteel.Geometry.Point3d(200, 0, 0), new Autodesk.AdvanceSteel.Geometry.Point3d(200, 100, 0) };
                // Three corners give two segments, (0,0)→(200,0) and (200,0)→(200,100). IsClosed
                // then adds the closing edge.
                for (int i = 0; i < 2; i++)
                    contour.CreateFrom(corners[i], corners[i + 1], Autodesk.AdvanceSteel.Geometry.VertexInfo.kNone);
                contour.IsClosed = true;
                var plate = Autodesk.AdvanceSteel.Modelling.Plate.Create(contour);
                IList<GeometryObject> fine, medium, coarse;
                Transform trf;
                GraphicsGenerationDataHistory history = null;
                // The first boolean argument controls whether an object with nothing to draw posts
                // an assertion. With false, nothing is posted and the result is null.
                Assert.DoesNotContain("Steel object without graphics", Posts(() => history = SteelGraphicsUtilities.GetGraphics(null, plate, out fine, out medium, out coarse, out trf, null, false, false)));
                Assert.Null(history);
                // The same call with the flag set posts "Steel object without graphics".
                Assert.Contains("Steel object without graphics", Posts(() => SteelGraphicsUtilities.GetGraphics(null, plate, out fine, out medium, out coarse, out trf, null, true, false)));
                // No history was saved for the plate, so loading one returns null.
                Assert.Null(AsyncRvtDataSerializer.LoadGraphicalData(plate));
                trans.Commit();
            }
        }

        [Fact]
        public void AnObjectsSubElementMapIsKeptWithItInItsSavedDrawingAndAnEmptyOneTakesItAway()
        {
            var steelDoc = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument();
            // A fresh Guid in the name keeps concurrent runs from sharing the file. The finally
            // block deletes it.
            string file = Path.Combine(Path.GetTempPath(), "subelements-" + Guid.NewGuid() + ".dwg");
            var sub = new SubelementsInfo.SubelementInfo { subId = Guid.NewGuid(), rvtSubId = 3 };
            string handle;
            using (var trans = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction(steelDoc))
            {
                var beam = new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(3000, 0, 0));
                // An object with no stored sub-element map reads back as an empty dictionary, not
                // null.
                Assert.Empty(AsyncRvtDataSerializer.LoadSubelementsData(beam));
                // The map entry points at the beam as its direct parent. After reopening, that
                // parent id is compared with the reopened beam's unique id.
                sub.directParentId = beam.GetUniqueId();
                AsyncRvtDataSerializer.SaveSubelementsData(beam, new Dictionary<Guid, SubelementsInfo.SubelementInfo> { { sub.subId, sub } });
                // Object references do not survive reopening the database, so the beam is found
                // again by its handle.
                handle = beam.Handle;
                trans.Commit();
            }
            try
            {
                var db = steelDoc.CurrentDatabase.CADDatabase;
                // Both SaveAs and Open must succeed. The reopened database is what the next
                // transaction reads from.
                Assert.True(db.SaveAs(file));
                Assert.True(db.Open(file));
                using (var trans = Autodesk.AdvanceSteel.CADAccess.TransactionManager.StartTransaction(steelDoc))
                {
                    FilerObject beam = FilerObject.GetFilerObjectByHandle(handle);
                    var read = Assert.Single(AsyncRvtDataSerializer.LoadSubelementsData(beam));
                    Assert.Equal(sub.subId, read.Key);
                    Assert.Equal(3, read.Value.rvtSubId);
                    Assert.Equal(beam.GetUniqueId(), read.Value.directParentId);
                    // Saving an empty dictionary removes the stored map, rather than keeping an
                    // empty entry.
                    AsyncRvtDataSerializer.SaveSubelementsData(beam, new Dictionary<Guid, SubelementsInfo.SubelementInfo>());
                    Assert.Empty(AsyncRvtDataSerializer.LoadSubelementsData(beam));
                    trans.Commit();
                }
            }
            finally { File.Delete(file); }
        }

        // The steel host's data folder (its setting DataPath) for the steel engine that an attached model starts.
        static SteelConnectionsDBTests()
        {
            // A static constructor runs once, before the first test of the class. The folder is
            // created if needed and written under the current user's registry key, where an
            // attached model's steel engine reads DataPath.
            string data = Path.Combine(Path.GetTempPath(), "SteelHostData", "2022");
            Directory.CreateDirectory(data);
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\SteelHost\MachineEnvironment"))
                key.SetValue("DataPath", data);
        }

        // A document with the structural framing type the beams below are of, in the family the part looks for it in:
        // named as the library's family file of the section's kind (the profile catalogue stand-in holds no sections:
        // Unknown), under Mono with the folder that the part joins to it with a "\\" (see the services' tests).
        internal static Document Frame(string title, string section = "HEA200")
        {
            // Callers use this for any test whose beams must get framing elements.
            var document = Document.New(title);
            var family = document.AddElement(new Family { Name = "English Metric\\Unknown" });
            // The symbol is tied to the family by a property holding the family's integer id, and
            // its name is the section so beams of that section find it.
            document.AddElement(new FamilySymbol { Name = section }).Properties["Family"] = family.Id.IntegerValue;
            return document;
        }

        // A beam added to the document's attached model in a fabrication transaction; its unique id.
        internal static Guid AddBeam(Document document, double length)
        {
            // With these flags the transaction is a write transaction; the test of nested
            // transactions shows that. Committing before the return keeps the beam, and leaving
            // the using block disposes the transaction.
            using (var transaction = new FabricationOnlyTransaction(document, false, true))
            {
                var beam = new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(length, 0, 0));
                transaction.Commit();
                return beam.GetUniqueId();
            }
        }

        [Fact]
        public void ABeamAddedInAFabricationTransactionGetsItsElementWhenTheHostIsIdle()
        {
            var host = new ControlledApplication();
            var start = new SteelConnectionsDBApplication();
            start.OnStartup(host);
            var document = Frame("Frame");
            try
            {
                // Creating the attached model gives it a non-empty external model id and registers
                // it with the manager for this document.
                Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
                Assert.NotEqual("", attachment.ExtModelId);

                Guid uid = AddBeam(document, 6000);
                // Until the host is idle the beam has no framing element, so the id lookup gives
                // InvalidElementId. Exactly one task is queued for it.
                Assert.Equal(ElementId.InvalidElementId, SteelElementProperties.GetRevitId(document, uid));
                Assert.Single(attachment.Tasks);

                // Idling runs the queued tasks. This is where the framing element is created and
                // linked to the beam's unique id.
                new UIControlledApplication(host).RaiseIdling(null);

                var element = document.GetElement(SteelElementProperties.GetRevitId(document, uid)) as FamilyInstance;
                Assert.NotNull(element);
                Assert.Equal("HEA200", element.Name);
                // Tasks that have run are removed, and the beam appears as the only new item in
                // the model's change increment.
                Assert.Empty(attachment.Tasks);
                Assert.Equal(new[] { uid }, attachment.ModelChanges.NewItems.ToArray());
            }
            finally
            {
                // The attached model is closed before OnShutdown, in the finally block, so a
                // failing assertion does not leave it open for later tests.
                SteelModelManager.Instance.CloseAttachedModel(document);
                start.OnShutdown(host);
            }
        }

        [Fact]
        public void AnUnlinkedModelLeavesItsDocumentAndItsRelinkPutsItBackWithItsModelId()
        {
            var document = Frame("Unlinked");
            try
            {
                SteelModelManager.Instance.CreateAttachedModel(document);
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
                string modelId = attachment.ExtModelId;

                // Unlinking moves the attachment from the linked set to the unlinked set and
                // clears the external model id stored in the document.
                SteelModelManager.Instance.UnlinkExtModel(attachment, true);
                Assert.Null(SteelModelManager.Instance.GetAttachments(document));
                Assert.Same(attachment, SteelModelManager.Instance.GetUnlinkedAttachments(document));
                Assert.Equal("", SteelModelInfo.Instance(document).ExtModelId);

                // Relinking moves the same attachment object back and writes the saved model id
                // into the document again.
                SteelModelManager.Instance.RelinkExtModel(attachment);
                Assert.Same(attachment, SteelModelManager.Instance.GetAttachments(document));
                Assert.Null(SteelModelManager.Instance.GetUnlinkedAttachments(document));
                Assert.Equal(modelId, SteelModelInfo.Instance(document).ExtModelId);
            }
            finally
            {
                SteelModelManager.Instance.CloseAttachedModel(document);
            }
        }

        [Fact]
        public void ADeleteRecordSavedToAStreamAndReadBackDeletesTheSameSteelObject()
        {
            var document = Frame("Records");
            SteelModelManager.Instance.CreateAttachedModel(document);
            try
            {
                Guid uid = AddBeam(document, 3000);
                // ExecuteAllTasks runs the queued tasks directly, without waiting for an idle
                // event, so the beam is fully created before it is deleted.
                SteelModelManager.Instance.ExecuteAllTasks(document);
                var ms = new MemoryStream();
                new ChangeInfo_BasicChange(SteelElementChangeType.kDelete, uid).SaveTo(ms);

                byte[] buffer = ms.ToArray();
                int index = 0;
                // The record's type is read from the first four bytes to pick the right class.
                // SetFrom then starts again at index 0, which shows the record includes its own
                // type.
                ChangeInfo_BasicChange record = ChangeInfoFactory.Create((SteelElementChangeType)BitConverter.ToInt32(buffer, 0));
                record.SetFrom(buffer, ref index);
                // SetFrom advances index by exactly what it reads. Reaching the buffer length
                // shows the record consumes the whole stream.
                Assert.Equal(buffer.Length, index);
                Assert.Equal(new[] { uid }, record.TargetSteelElementIds.ToArray());

                using (var transaction = new FabricationOnlyTransaction(document, false, true))
                {
                    // Executing the delete changes the steel model, so it needs a write
                    // transaction.
                    Assert.True(record.Execute(document));
                    transaction.Commit();
                }
                // Queries on the steel model also run inside a transaction. A read-only one is
                // used because nothing changes.
                using (new FabricationReadOnlyTransaction(document))
                {
                    Assert.Null(SteelModelManager.Instance.GetASObject(document, uid));
                }
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        [Fact]
        public void AnIncrementSerialisedFromOneDocumentCreatesItsBeamInASecondDocument()
        {
            var first = Frame("Central");
            var second = Frame("Local");
            SteelModelManager.Instance.CreateAttachedModel(first);
            try
            {
                Guid uid = AddBeam(first, 5000);
                SteelModelManager.Instance.ExecuteAllTasks(first);
                SteelModelChangesIncrement increment = SteelModelManager.Instance.GetAttachments(first).ModelChanges;
                // Changes must be resolved against the source document before the increment is
                // serialised.
                increment.ResolveChanges(first);
                byte[] data = increment.GetBinaryData();

                // the second document's model is loaded now, and is the steel engine's current one
                SteelModelManager.Instance.CreateAttachedModel(second);
                // Building an increment from bytes restores its list of new items. Applying it to
                // the second document's attachment creates the beam there with the same unique id.
                var received = new SteelModelChangesIncrement(data);
                Assert.Equal(new[] { uid }, received.NewItems.ToArray());
                Assert.True(received.ApplyTo(SteelModelManager.Instance.GetAttachments(second)));
                using (new FabricationReadOnlyTransaction(second))
                {
                    var beam = SteelModelManager.Instance.GetASObject(second, uid) as Beam;
                    // The beam built in the second document keeps the 5000 mm length of the
                    // original, checked to 6 decimal places.
                    Assert.Equal(5000, beam.GetLength(), 6);
                }
            }
            finally
            {
                SteelModelManager.Instance.CloseAttachedModel(first);
                SteelModelManager.Instance.CloseAttachedModel(second);
            }
        }

        [Fact]
        public void AWriteFabricationTransactionCannotStartInsideAnother()
        {
            var document = Frame("Nested");
            SteelModelManager.Instance.CreateAttachedModel(document);
            try
            {
                using (var outer = new FabricationOnlyTransaction(document, false, true))
                {
                    // The write flag is kept per document while the outer transaction is open.
                    Assert.True(FabricationOnlyTransaction.IsWriteTransactionStarted(document));
                    // A read-only transaction may open and close inside a write transaction.
                    using (new FabricationReadOnlyTransaction(document)) { }
                    // A second write transaction on the same document throws
                    // InvalidOperationException.
                    Assert.Throws<InvalidOperationException>(() => new FabricationOnlyTransaction(document, false, true));
                    // Cancelling and then disposing clears the write flag, as checked after the
                    // block.
                    outer.CancelTransaction();
                }
                Assert.False(FabricationOnlyTransaction.IsWriteTransactionStarted(document));
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        [Fact]
        public void AReadOnlyScopeLeftInsideAWriteTransactionKeepsTheBeamAddedBeforeItForTheCommit()
        {
            var document = Frame("Nested read");
            SteelModelManager.Instance.CreateAttachedModel(document);
            try
            {
                using (var transaction = new FabricationOnlyTransaction(document, false, true))
                {
                    new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(2000, 0, 0));
                    // The flags (true, false) give a read-only scope. Leaving it does not end the
                    // outer write transaction or drop the beam created before it.
                    using (new FabricationOnlyTransaction(document, true, false)) { }
                    transaction.Commit();
                }
                // The commit still queues the single task for the beam added before the inner
                // scope.
                Assert.Single(SteelModelManager.Instance.GetAttachments(document).Tasks);
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        [Fact]
        public void TheDocumentKeepsTheSteelModelDataOfEachFlavourAndTheLocalIncrementAcrossSaveAndOpen()
        {
            var document = Document.New("Data");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            var info = SteelModelInfo.Instance(document);
            var hash = Guid.NewGuid();
            // The data calls take unmanaged pointers, so three bytes are allocated here and freed
            // in the finally block.
            var buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(3);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(new byte[] { 1, 2, 3 }, 0, buffer, 3);
                info.SetExtModelData(SteelModelFlavour.AttachFull, buffer, 3, hash);
                // The local increment uses only the first two of the three bytes.
                info.SetExtModelLocalChangesIncrement(Guid.NewGuid(), buffer, 2);
                info.ExtModelId = "model";
                document.SaveAs(path);

                var reopened = SteelModelInfo.Instance(Document.Open(path));
                Guid stored = Guid.Empty;
                // A hash is returned only for a flavour whose data was set; the incremental
                // flavour was never set, so its lookup returns false.
                Assert.True(reopened.GetExtModelDataHash(SteelModelFlavour.AttachFull, ref stored));
                Assert.Equal(hash, stored);
                Assert.False(reopened.GetExtModelDataHash(SteelModelFlavour.AttachIncremental, ref stored));
                Assert.Equal(3, reopened.GetExtModelDataSize(SteelModelFlavour.AttachFull));
                // Asking for the data with a buffer size of 2 fails, because the stored data is 3
                // bytes.
                Assert.False(reopened.GetExtModelData(SteelModelFlavour.AttachFull, buffer, 2));
                Assert.Equal(2, reopened.GetExtModelLocalChangesIncrementSize());
                Assert.Equal("model", reopened.ExtModelId);
                // Resetting the local increment empties it, so its size reads 0.
                reopened.ResetLocalIncrementalChanges();
                Assert.Equal(0, reopened.GetExtModelLocalChangesIncrementSize());
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
                File.Delete(path);
            }
        }

        [Fact]
        public void ErasingABoltMarksThePartsItJoinsForAWeakFeatureChangeAndAWeldOnlyNotifiesThem()
        {
            var host = new ControlledApplication();
            var start = new SteelConnectionsDBApplication();
            start.OnStartup(host);
            var document = Frame("Bolted");
            try
            {
                Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
                Guid first, second, bolt, weld;
                using (var transaction = new FabricationOnlyTransaction(document, false, true))
                {
                    var a = new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(3000, 0, 0));
                    var b = new StraightBeam("HEA200", new Point3d(3000, 0, 0), new Point3d(3000, 3000, 0));
                    first = a.GetUniqueId();
                    second = b.GetUniqueId();
                    // The bolt pattern and the weld both join the two beams at their shared point
                    // (3000, 0, 0).
                    bolt = new CircleScrewBoltPattern(new Point3d(3000, 0, 0), 50, 4, new FilerObject[] { a, b }).GetUniqueId();
                    weld = new WeldPoint(new Point3d(3000, 0, 0), new FilerObject[] { a, b }).GetUniqueId();
                    transaction.Commit();
                }

                var items = new Dictionary<Guid, RegenInfo.eRegenReason>();
                var boltInfo = new RegenInfo();
                var weldInfo = new RegenInfo();
                using (new FabricationReadOnlyTransaction(document))
                {
                    // The visitor starts at the erased object and writes the reason for each part
                    // it reaches into items. It also folds the object's own reasons into the
                    // RegenInfo it was given.
                    SteelModelManager.Instance.GetASObject(document, bolt).Accept(new RegenClosureVisitor(attachment, RegenInfo.eRegenReason.kErased, boltInfo, items, null));
                    Assert.Equal(RegenInfo.eRegenReason.kWeakFeatureChanged, items[first]);
                    Assert.Equal(RegenInfo.eRegenReason.kWeakFeatureChanged, items[second]);
                    // For an erased bolt, the bolt's own reason becomes hard change, erased and
                    // support together.
                    Assert.Equal(RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport, boltInfo._reason);

                    items.Clear();
                    // A weld uses the same reason but only notifies the parts it joins, and its
                    // own reason becomes kAll.
                    SteelModelManager.Instance.GetASObject(document, weld).Accept(new RegenClosureVisitor(attachment, RegenInfo.eRegenReason.kErased, weldInfo, items, null));
                    Assert.Equal(RegenInfo.eRegenReason.kNotify, items[first]);
                    Assert.Equal(RegenInfo.eRegenReason.kNotify, items[second]);
                    Assert.Equal(RegenInfo.eRegenReason.kAll, weldInfo._reason);

                    // an item already erased is not visited again
                    items.Clear();
                    // boltInfo already holds kErased from the first visit, and the same instance
                    // is passed again. That is why this visit reaches nothing.
                    SteelModelManager.Instance.GetASObject(document, bolt).Accept(new RegenClosureVisitor(attachment, RegenInfo.eRegenReason.kHardChange, boltInfo, items, null));
                    Assert.Empty(items);
                }
            }
            finally
            {
                SteelModelManager.Instance.CloseAttachedModel(document);
                start.OnShutdown(host);
            }
        }

        [Fact]
        public void ACancelledFabricationTransactionPutsTheDrawingBackAndQueuesNothing()
        {
            var document = Frame("Cancelled");
            SteelModelManager.Instance.CreateAttachedModel(document);
            try
            {
                Guid uid;
                using (var transaction = new FabricationOnlyTransaction(document, false, true))
                {
                    uid = new StraightBeam("HEA200", new Point3d(0, 0, 0), new Point3d(2000, 0, 0)).GetUniqueId();
                    // Cancelling rolls the steel model back, so the beam does not exist afterwards
                    // and no task or change increment is created for it.
                    transaction.CancelTransaction();
                }
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
                Assert.Empty(attachment.Tasks);
                // The change increment is created lazily, so with nothing committed it is still
                // null.
                Assert.Null(attachment.ModelChanges);
                using (new FabricationReadOnlyTransaction(document))
                {
                    Assert.Null(SteelModelManager.Instance.GetASObject(document, uid));
                }
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        [Fact]
        public void AWarningKeptOnAnElementReachesTheDocumentWhenFlushedUnlessClearedBefore()
        {
            var document = Frame("Warnings");
            var beam = document.AddElement(new FamilyInstance());
            string posts = Posts(() =>
            {
                // A warning is kept on the element until flushed. Clearing first discards it, so
                // the flush posts nothing.
                RvtExtWarnings.PostWarning(document, beam.Id, RvtExtWarnings.ConnectionFailedWarning);
                RvtExtWarnings.ClearWarnings(document, beam.Id);
                RvtExtWarnings.FlushWarnings(document, beam.Id);
            });
            Assert.DoesNotContain("[warning]", posts);

            posts = Posts(() =>
            {
                RvtExtWarnings.PostWarning(document, beam.Id, RvtExtWarnings.ConnectionFailedWarning);
                RvtExtWarnings.FlushWarnings(document, beam.Id);
                // The first flush posts the warning and removes it, so the second flush has
                // nothing left to post.
                RvtExtWarnings.FlushWarnings(document, beam.Id);
            });
            Assert.Single(posts.Split('\n').Where(line => line.StartsWith("[warning] The steel connection could not be updated")));
            // The posted warning names the element by its integer id.
            Assert.Contains("(element " + beam.Id.IntegerValue + ")", posts);
        }

        [Fact]
        public void ADesignCheckRecordKeepsItsMaterialsAndFailsOnAnObjectThatIsNoJoint()
        {
            var document = Frame("Design");
            var ms = new MemoryStream();
            var uid = Guid.NewGuid();
            new ChangeInfo_JointDesignChange(SteelElementChangeType.kJointDesignModulePresize, uid,
                new List<ElementId> { new ElementId(7), new ElementId(9) }).SaveTo(ms);
            // The expected length adds up to 36 bytes. The 16 matches the size of a Guid, and the
            // 8 matches two four-byte values, one for each element id in the list.
            Assert.Equal(4 + 4 + 16 + 4 + 8, ms.Length);

            int index = 0;
            var record = ChangeInfoFactory.Create(SteelElementChangeType.kJointDesignModulePresize);
            record.SetFrom(ms.ToArray(), ref index);
            var again = new MemoryStream();
            record.SaveTo(again);
            // Reading the record back and saving it again must give exactly the same bytes, so no
            // field is lost on the way through.
            Assert.Equal(ms.ToArray(), again.ToArray());
            // The target Guid names no object in this document, so executing the record fails
            // instead of throwing.
            Assert.False(record.Execute(document));
            // The factory returns null for a type it does not know.
            Assert.Null(ChangeInfoFactory.Create((SteelElementChangeType)99));
        }

        [Fact]
        public void TheHostOpensADocumentWithItsSteelModelAndSavesTheModelAgainWithIt()
        {
            var host = new ControlledApplication();
            var start = new SteelConnectionsDBApplication();
            start.OnStartup(host);
            var document = Frame("Hosted");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            try
            {
                SteelModelManager.Instance.CreateAttachedModel(document);
                Guid uid = AddBeam(document, 6000);
                SteelModelManager.Instance.ExecuteAllTasks(document);
                string modelId = SteelModelManager.Instance.GetAttachments(document).ExtModelId;
                // Raising the saving event before SaveAs writes the steel model into the document.
                // Raising the closing event detaches it, so the manager no longer has an
                // attachment.
                host.RaiseDocumentSaving(document, false);
                document.SaveAs(path);
                host.RaiseDocumentClosing(document);
                Assert.Null(SteelModelManager.Instance.GetAttachments(document));

                // The script opens the saved file, lets the host idle and saves a copy. The copy
                // must be written and no exception text may appear.
                string output = HostRunner.Run("open " + path + "\nidle\nsave " + copy);
                Assert.Contains("saved " + copy, output);
                Assert.DoesNotContain("Exception", output);

                var reopened = Document.Open(copy);
                // The opened event attaches the model stored in the copy, with the same external
                // model id and the 6000 mm beam.
                host.RaiseDocumentOpened(reopened);
                Assert.Equal(modelId, SteelModelManager.Instance.GetAttachments(reopened).ExtModelId);
                using (new FabricationReadOnlyTransaction(reopened))
                {
                    var beam = SteelModelManager.Instance.GetASObject(reopened, uid) as Beam;
                    Assert.Equal(6000, beam.GetLength(), 6);
                }
                host.RaiseDocumentClosing(reopened);
            }
            finally
            {
                start.OnShutdown(host);
                File.Delete(path);
                File.Delete(copy);
            }
        }

        [Fact]
        public void AConnectionHandlersJointIsSavedAsATemplateAndItsInstanceJoinsTheMembers()
        {
            var host = new ControlledApplication();
            var start = new SteelConnectionsDBApplication();
            start.OnStartup(host);
            var document = Frame("Template");
            try
            {
                Assert.True(SteelModelManager.Instance.CreateAttachedModel(document));
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
                Guid first = AddBeam(document, 3000);
                // Idling here gives the first beam its framing element before the plate is added.
                // The second idle does the same for the plate.
                new UIControlledApplication(host).RaiseIdling(null);
                Guid plate;
                using (var transaction = new FabricationOnlyTransaction(document, false, true))
                {
                    var contour = new Autodesk.AdvanceSteel.Geometry.Polyline3d();
                    var corners = new[] { new Point3d(2900, -100, 0), new Point3d(3100, -100, 0), new Point3d(3100, 100, 0), new Point3d(2900, 100, 0) };
                    for (int i = 0; i < 3; i++)
                        contour.CreateFrom(corners[i], corners[i + 1], Autodesk.AdvanceSteel.Geometry.VertexInfo.kNone);
                    contour.IsClosed = true;
                    plate = Plate.Create(contour).GetUniqueId();
                    transaction.Commit();
                }
                new UIControlledApplication(host).RaiseIdling(null);
                Element member = document.GetElement(SteelElementProperties.GetRevitId(document, first));
                Element created = document.GetElement(SteelElementProperties.GetRevitId(document, plate));
                var type = StructuralConnectionHandlerType.Create(document, "End plate", Guid.NewGuid(), "End plate", new ElementId(BuiltInCategory.OST_StructConnections));
                var handler = SteelConnectionUtil.CreateStructuralConnectionHandler(document, new List<Reference> { new Reference(member) }, type.Id, "End plate", new List<ConnectionInputPoint>());
                // The family name of the handler's type is the name the type was created with.
                Assert.Equal("End plate", CustomConnectionUtils.GetSCHTypeFamilyName(document, handler.Id));

                CustomTemplateInfo template;
                IList<int> rejected;
                using (var transaction = new FabricationOnlyTransaction(document, false, true))
                {
                    // The created plate is passed as the object to capture in the template. The
                    // method fills template and rejected, and it runs in a write transaction
                    // because it changes the steel model.
                    Assert.True(CustomConnectionUtils.CreateASUserConnTemplateFromRvtSCH(document, handler, new List<Reference> { new Reference(created) },
                        new List<Reference>(), attachment, true, out template, out rejected));
                    transaction.Commit();
                }
                Assert.Empty(rejected);
                // The template drawing is written to the temp folder under the template's id, and
                // its bytes are also kept in the template.
                Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), template._uid + ".dwg")));
                Assert.NotEmpty(template._binaryData);
                // The handler gets steel properties whose unique id names the user-defined
                // connection instance now in the steel model.
                Guid instance = SteelElementProperties.GetSteelElementProperties(handler).UniqueId;
                using (new FabricationReadOnlyTransaction(document))
                {
                    Assert.IsType<Autodesk.AdvanceSteel.ConstructionTypes.UserDefinedConnectionInstance>(SteelModelManager.Instance.GetASObject(document, instance));
                }

                // without a created object there is nothing to make a template of
                var bare = SteelConnectionUtil.CreateStructuralConnectionHandler(document, new List<Reference> { new Reference(member) }, type.Id, "End plate", new List<ConnectionInputPoint>());
                using (new FabricationReadOnlyTransaction(document))
                {
                    // With no created objects the call returns false, and the bare handler gets no
                    // steel properties.
                    Assert.False(CustomConnectionUtils.CreateASUserConnTemplateFromRvtSCH(document, bare, new List<Reference>(), new List<Reference>(), attachment, true, out template, out rejected));
                }
                Assert.Null(SteelElementProperties.GetSteelElementProperties(bare));
            }
            finally
            {
                SteelModelManager.Instance.CloseAttachedModel(document);
                start.OnShutdown(host);
            }
        }

        [Fact]
        public void BeforeACheckInTheLocalIncrementIsStoredInTheDocumentOnlyWhenItHasChanges()
        {
            var document = Frame("Local");
            SteelModelManager.Instance.CreateAttachedModel(document);
            try
            {
                var info = SteelModelInfo.Instance(document);
                // With no changes since the model was attached, PrepareForCheckin returns false
                // and stores nothing.
                Assert.False(SteelModelManager.Instance.PrepareForCheckin(document));
                Assert.Equal(0, info.GetExtModelLocalChangesIncrementSize());

                Guid uid = AddBeam(document, 3000);
                // After a beam is added, PrepareForCheckin returns true. It moves the change
                // increment into the document and clears the attachment's copy to null.
                Assert.True(SteelModelManager.Instance.PrepareForCheckin(document));
                Assert.Null(SteelModelManager.Instance.GetAttachments(document).ModelChanges);
                int size = info.GetExtModelLocalChangesIncrementSize();
                var buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                try
                {
                    // The stored bytes read back as an increment whose only new item is the added
                    // beam.
                    Assert.True(info.GetExtModelLocalChangesIncrement(buffer, size));
                    var data = new byte[size];
                    System.Runtime.InteropServices.Marshal.Copy(buffer, data, 0, size);
                    Assert.Equal(new[] { uid }, new SteelModelChangesIncrement(data).NewItems.ToArray());
                }
                finally { System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer); }
            }
            finally { SteelModelManager.Instance.CloseAttachedModel(document); }
        }

        [Fact]
        public void WithTheAuditOnTheModelIsCheckedAfterEachTaskAndAMissingElementIsReported()
        {
            var document = Frame("Audited");
            SteelModelManager.Instance.CreateAttachedModel(document);
            // STEEL_AUDIT turns on a model check after the tasks run. It is process-wide and
            // removed in the finally block.
            Environment.SetEnvironmentVariable("STEEL_AUDIT", "1");
            try
            {
                Guid first = AddBeam(document, 1000);
                string posts = Posts(() => SteelModelManager.Instance.ExecuteAllTasks(document));
                Assert.DoesNotContain("Audit:", posts);
                // The audit always posts its time. The "Audit:" report appears only when counts
                // disagree; "Audit time:" does not contain that text because of the space.
                Assert.Contains("Cyborg: Audit time:", posts);

                // Deleting the first beam's framing element and adding a second beam leaves one
                // framing element against two steel objects. The audit reports that mismatch.
                document.Delete(SteelElementProperties.GetRevitId(document, first));
                AddBeam(document, 2000);
                posts = Posts(() => SteelModelManager.Instance.ExecuteAllTasks(document));
                Assert.Contains("Audit: The relevant number of revit elements (1) differs from the number of objects (2) in dwg!", posts);
            }
            finally
            {
                Environment.SetEnvironmentVariable("STEEL_AUDIT", null);
                SteelModelManager.Instance.CloseAttachedModel(document);
            }
        }

        [Fact]
        public void ARangeTableSavedOnAConnectionTypeIsReadBackAndValidatesTheConnectionsBeams()
        {
            var host = new ControlledApplication();
            var start = new SteelConnectionsDBApplication();
            start.OnStartup(host);
            // The frame is made with IPE300 so that the beams below find their framing type.
            var document = Frame("Ranges", "IPE300");
            SteelModelManager.Instance.CreateAttachedModel(document);
            try
            {
                Guid jointUid;
                var beams = new List<StraightBeam>();
                using (var transaction = new FabricationOnlyTransaction(document, false, true))
                {
                    beams.Add(new StraightBeam("IPE300", new Point3d(0, 0, 0), new Point3d(4000, 0, 0)));
                    beams.Add(new StraightBeam("IPE300", new Point3d(4000, 0, 0), new Point3d(4000, 3000, 0)));
                    // The joint is tied to both beams at their shared point (4000, 0, 0) and has
                    // no extra points.
                    var joint = new Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject("Plate",
                        beams.Select(b => Tuple.Create((FilerObject)b, new Point3d(4000, 0, 0))).ToList(), new List<Point3d>());
                    jointUid = joint.GetUniqueId();
                    transaction.Commit();
                }
                // Running the tasks creates the framing elements that the handler's references
                // need.
                SteelModelManager.Instance.ExecuteAllTasks(document);

                // the building's connection of the two framing elements, standing for the steel joint
                var type = StructuralConnectionHandlerType.Create(document, "Plate", Guid.NewGuid(), "Plate", new ElementId(BuiltInCategory.OST_StructConnections));
                var members = beams.Select(b => new Reference(document.GetElement(SteelElementProperties.GetRevitId(document, b.GetUniqueId())))).ToList();
                var handler = SteelConnectionUtil.CreateStructuralConnectionHandler(document, members, type.Id, "Plate", new List<ConnectionInputPoint>());
                // Linking the handler to the joint's unique id lets the validator reach the joint
                // and its beams.
                SteelElementProperties.AddToElement(handler, jointUid, false);

                var table = new Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityRangeTable
                {
                    Data = System.Text.Encoding.UTF8.GetBytes("list 0 1.2.0.0 0 IPE200|IPE300; list 1 1.2.0.0 0 IPE300\n")
                };
                ApplicabilityRangesAccess.SaveRanges(type, table);
                var stored = ApplicabilityRangesAccess.GetRanges(type);
                // The table is saved on the connection type and read back with the same bytes.
                Assert.Equal(table.Data, stored.Data);
                // The beams are IPE300. Validation passes when the table's lists contain that
                // section and fails when the only list names another section.
                Assert.True(ApplicabilityRangeValidator.Validate(handler, stored, "Revit", ""));

                var other = new Autodesk.AdvanceSteel.ApplicabilityRanges.RuleApplicabilityRangeTable
                {
                    Data = System.Text.Encoding.UTF8.GetBytes("list 1 1.2.0.0 0 HEA100\n")
                };
                Assert.False(ApplicabilityRangeValidator.Validate(handler, other, "Revit", ""));
            }
            finally
            {
                SteelModelManager.Instance.CloseAttachedModel(document);
                start.OnShutdown(host);
            }
        }
    }
}
