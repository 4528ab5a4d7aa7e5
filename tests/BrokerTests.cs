// Part 006: the command-line broker (bin/ATFRevitBroker.exe) run as a process against the engine stand-in it starts.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests
{
    /// <summary>
    /// IClassFixture starts one Engine for all the tests of the class and disposes it after the
    /// last, so the tests share one engine and one folder.
    /// </summary>
    public class BrokerTests : IClassFixture<BrokerTests.Engine>
    {
        /// <summary>
        /// The link type's Path is what REFERENCES lists, and the view with Id 4 is the one
        /// /ViewId=4 names.
        /// </summary>
        private const string Model = "{\"Title\": \"Tower\", \"Elements\": ["
            + "{\"Id\": 1, \"Class\": \"Wall\", \"Name\": \"W1\", \"Properties\": {\"Category\": -2000011}},"
            + "{\"Id\": 2, \"Class\": \"Floor\", \"Name\": \"F1\", \"Properties\": {\"Category\": -2000032}},"
            + "{\"Id\": 3, \"Class\": \"RevitLinkType\", \"Name\": \"Site\", \"Properties\": {\"Path\": \"site.rvt\"}},"
            + "{\"Id\": 4, \"Class\": \"View3D\", \"Name\": \"{3D}\", \"Properties\": {}}]}";

        private readonly Engine engine;

        public BrokerTests(Engine engine)
        {
            this.engine = engine;
        }

        /// <summary>An engine started by the broker's INIT on a port of its own, stopped by SHUTDOWN.</summary>
        public sealed class Engine : IDisposable
        {
            private readonly string url;

            public Engine()
            {
                // The broker runs with this folder as its working directory, so the bare names
                // that tests pass resolve here.
                Folder = Path.Combine(Path.GetTempPath(), "broker-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Folder);
                // Binding port 0 lets the system pick a free port; the listener is stopped right
                // after so the engine can bind that port, which reaches the broker through
                // ATF_RCE_URL.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                url = "net.tcp://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ATFRevitRCEHost";
                listener.Stop();
                // INIT gets the bin folder and this process's id; its result is kept so a test can
                // check the output.
                Init = Run("INIT", HostRunner.BinFolder.TrimEnd('/'), "/PID=" + Process.GetCurrentProcess().Id);
            }

            public string Folder { get; }

            public Result Init { get; }

            /// <summary>
            /// Returns the bare name, so it can be passed straight on as a broker argument.
            /// </summary>
            public string Write(string name, string text)
            {
                File.WriteAllText(Path.Combine(Folder, name), text);
                return name;
            }

            public string Read(string name) => File.ReadAllText(Path.Combine(Folder, name));

            public Result Run(params string[] args)
            {
                // The broker runs under mono with the exe path quoted and the arguments joined by
                // spaces.
                var info = new ProcessStartInfo("mono", "\"" + Path.Combine(HostRunner.BinFolder, "ATFRevitBroker.exe") + "\" " + string.Join(" ", args))
                {
                    WorkingDirectory = Folder,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                info.EnvironmentVariables["ATF_RCE_URL"] = url;
                using (var process = Process.Start(info))
                {
                    // Both streams are read asynchronously before waiting, so a full pipe cannot
                    // stall the broker; after 60 s it is killed and the output so far goes into
                    // the exception.
                    var output = process.StandardOutput.ReadToEndAsync();
                    var errors = process.StandardError.ReadToEndAsync();
                    if (!process.WaitForExit(60000)) { process.Kill(); throw new TimeoutException(output.Result); }
                    return new Result { ExitCode = process.ExitCode, Output = output.Result, Errors = errors.Result };
                }
            }

            public void Dispose()
            {
                // Sends SHUTDOWN to the engine, then deletes the folder with everything the tests
                // wrote.
                Run("SHUTDOWN");
                Directory.Delete(Folder, true);
            }
        }

        public class Result
        {
            public int ExitCode;
            public string Output;
            public string Errors;
        }

        [Fact]
        public void InitStartsTheEngineAndVersionReportsIt()
        {
            Assert.Contains("READY.", engine.Init.Output);
            Assert.Equal(0, engine.Init.ExitCode);

            // VERSION prints the version and writes the settings XML to the named file.
            var version = engine.Run("VERSION", "version.xml");
            Assert.Equal(0, version.ExitCode);
            Assert.Contains("2022.1", version.Output);
            Assert.Contains("<ModelingSettings>", engine.Read("version.xml"));
        }

        [Fact]
        public void OpenLoadsAModelAndAFileThatIsNoModelFailsInRed()
        {
            var open = engine.Run("OPEN", engine.Write("open.rvt", Model), "/PROGRESS");
            Assert.Equal(0, open.ExitCode);
            Assert.Contains("-> open.rvt.", open.Output);

            // Text that is not a model gives a nonzero exit code and a message on standard error.
            var broken = engine.Run("OPEN", engine.Write("broken.rvt", "not a model"));
            Assert.NotEqual(0, broken.ExitCode);
            Assert.Contains("Cannot open", broken.Errors);
        }

        [Fact]
        public void ViewsWritesThe3DViewsAsXml()
        {
            var views = engine.Run("VIEWS", engine.Write("views.rvt", Model), "views.xml");
            Assert.Equal(0, views.ExitCode);
            string xml = engine.Read("views.xml");
            Assert.Contains("<ArrayOfIdWithName", xml);
            Assert.Contains("<Id>4</Id>", xml);
            Assert.Contains("<Name>{3D}</Name>", xml);
            // Only 3D views are listed: view 4 appears, the wall does not.
            Assert.DoesNotContain("W1", xml);
        }

        [Fact]
        public void Create3DViewAddsAViewThatViewsListsAndSaveKeeps()
        {
            string model = engine.Write("create.rvt", Model);
            Assert.Equal(0, engine.Run("CREATE3DVIEW", model, "Mine").ExitCode);
            Assert.Equal(0, engine.Run("VIEWS", model, "created.xml").ExitCode);
            Assert.Contains("<Name>Mine</Name>", engine.Read("created.xml"));

            // SAVE writes the model with the new view to another file; the file it was opened from
            // stays unchanged on disk.
            var save = engine.Run("SAVE", model, "saved.rvt");
            Assert.Equal(0, save.ExitCode);
            Assert.Contains("Saved to saved.rvt.", save.Output);
            Assert.Contains("\"Mine\"", engine.Read("saved.rvt"));
            Assert.DoesNotContain("\"Mine\"", engine.Read(model));
        }

        [Fact]
        public void InfoWritesTheModelStatistics()
        {
            Assert.Equal(0, engine.Run("INFO", engine.Write("info.rvt", Model), "info.xml").ExitCode);
            string xml = engine.Read("info.xml");
            Assert.Contains("<ElementCount>4</ElementCount>", xml);
            Assert.Contains("<int>-2000011</int>", xml);
            Assert.Contains("<int>-2000032</int>", xml);
        }

        [Fact]
        public void ExcludedCategoriesLeaveTheViewInfo()
        {
            string model = engine.Write("exclude.rvt", Model);
            engine.Write("exclude.xml", "<ArrayOfInt><int>-2000011</int></ArrayOfInt>");
            // EXCLUDECATEGORIES reads the category ids from the XML file and removes them from
            // view 4, after which VIEWINFO no longer mentions the wall's category.
            Assert.Equal(0, engine.Run("EXCLUDECATEGORIES", model, "exclude.xml", "/ViewId=4").ExitCode);
            Assert.Equal(0, engine.Run("VIEWINFO", model, "viewinfo.xml", "/ViewId=4").ExitCode);
            string xml = engine.Read("viewinfo.xml");
            Assert.Contains("<ElementCount>2</ElementCount>", xml);
            Assert.DoesNotContain("-2000011", xml);

            // A view id that is not in the model fails with a message on standard error.
            var unknown = engine.Run("VIEWINFO", model, "viewinfo.xml", "/ViewId=99");
            Assert.NotEqual(0, unknown.ExitCode);
            Assert.Contains("No view with id '99'", unknown.Errors);
        }

        [Fact]
        public void ReferencesListTheLinkedFiles()
        {
            Assert.Equal(0, engine.Run("REFERENCES", engine.Write("refs.rvt", Model), "refs.xml").ExitCode);
            Assert.Contains("<string>site.rvt</string>", engine.Read("refs.xml"));
        }

        [Fact]
        public void TranslationBecomesANewModelAndUpdatesItsShapes()
        {
            string model = engine.Write("source.rvt", Model);
            var translate = engine.Run("TRANSLATE", model, "source.atfx");
            Assert.Equal(0, translate.ExitCode);
            Assert.Contains("Translated to source.atfx", translate.Output);
            // The translation keeps the wall but not the 3D view.
            Assert.Contains("\"W1\"", engine.Read("source.atfx"));
            Assert.DoesNotContain("{3D}", engine.Read("source.atfx"));

            const string marker = "/Guid=6f9619ff-8b86-d011-b42d-00c04fc964ff";
            // The /Guid value is written into the model made from the translation; the same call
            // without it fails.
            Assert.Equal(0, engine.Run("CREATERVT", "made.rvt", "source.atfx", marker).ExitCode);
            Assert.Contains("6f9619ff-8b86-d011-b42d-00c04fc964ff", engine.Read("made.rvt"));
            Assert.NotEqual(0, engine.Run("CREATERVT", "made.rvt", "source.atfx").ExitCode);

            engine.Write("update.atfx", "{\"Title\": \"Update\", \"Elements\": [{\"Id\": 1, \"Class\": \"Roof\", \"Name\": \"R1\"}]}");
            // UPDATERVT with the same /Guid replaces the model's shapes: R1 comes in and W1 goes.
            Assert.Equal(0, engine.Run("UPDATERVT", "made.rvt", "update.atfx", marker).ExitCode);
            string made = engine.Read("made.rvt");
            Assert.Contains("\"R1\"", made);
            Assert.DoesNotContain("\"W1\"", made);
        }

        [Fact]
        public void ImageIsAJpegOfTheView()
        {
            Assert.Equal(0, engine.Run("IMAGE", engine.Write("image.rvt", Model), "image.jpg", "/ViewId=4").ExitCode);
            byte[] jpeg = File.ReadAllBytes(Path.Combine(engine.Folder, "image.jpg"));
            // A JPEG file starts with the bytes FF D8.
            Assert.Equal(0xFF, jpeg[0]);
            Assert.Equal(0xD8, jpeg[1]);
        }

        [Fact]
        public void ExpandedTranslationInfoHoldsTheSnapshotAsText()
        {
            // With /Expanded the snapshot is written as text, with each element as id, class and
            // name; without it that text does not appear.
            Assert.Equal(0, engine.Run("GETTRANSLATIONINFO", engine.Write("ti.rvt", Model), "ti.xml", "/Expanded").ExitCode);
            Assert.Contains("1 Wall W1", engine.Read("ti.xml"));
            Assert.Equal(0, engine.Run("GETTRANSLATIONINFO", "ti.rvt", "ti64.xml").ExitCode);
            Assert.DoesNotContain("1 Wall W1", engine.Read("ti64.xml"));
        }

        [Fact]
        public void CloseForgetsTheModelOnce()
        {
            string model = engine.Write("close.rvt", Model);
            Assert.Equal(0, engine.Run("OPEN", model).ExitCode);
            Assert.Equal(0, engine.Run("CLOSE", model).ExitCode);
            // The second CLOSE fails because the first one already closed the model.
            Assert.NotEqual(0, engine.Run("CLOSE", model).ExitCode);
        }

        [Fact]
        public void ShutdownEndsTheEngine()
        {
            // A separate engine on its own port, so shutting it down leaves the shared fixture
            // running; its Dispose sends SHUTDOWN again, and that result is not checked.
            using (var own = new Engine())
            {
                Assert.Equal(0, own.Init.ExitCode);
                var shutdown = own.Run("SHUTDOWN");
                Assert.Equal(0, shutdown.ExitCode);
                Assert.Contains("Terminating RCE...", shutdown.Output);
                // The pause gives the engine time to stop, so VERSION then fails.
                System.Threading.Thread.Sleep(1000);
                Assert.NotEqual(0, own.Run("VERSION").ExitCode);
            }
        }

        [Fact]
        public void AnUnknownVerbPrintsUsage()
        {
            // An unknown verb is not an error: usage is printed with exit code 0.
            var usage = engine.Run("FROBNICATE");
            Assert.Equal(0, usage.ExitCode);
            Assert.Contains("Usage:", usage.Output);
            Assert.Contains("* INIT path_to_RCE", usage.Output);
        }

        [Fact]
        public void AMissingFileGivesANonzeroExitCodeAndAMessage()
        {
            var missing = engine.Run("VIEWS", "missing.rvt", "views.xml");
            Assert.NotEqual(0, missing.ExitCode);
            Assert.Contains("Cannot find file 'missing.rvt'.", missing.Errors);
        }

        [Theory]
        [InlineData("INIT /no/such/folder", "Cannot find '/no/such/folder'")]
        [InlineData("INIT . /TIMEOUT=00:00:05", "Minimal timeout")]
        [InlineData("INIT . /LANGUAGE=1031", "Not supported language '1031'")]
        [InlineData("VIEWS args.rvt views.txt", "Expected .xml extension")]
        [InlineData("VIEWINFO args.rvt info.xml ViewId=4", "should start from '-' or '/'")]
        [InlineData("VIEWINFO args.rvt info.xml /ViewId=4=5", "single '='")]
        [InlineData("VIEWINFO args.rvt info.xml /ViewId=", "ViewId is empty")]
        [InlineData("CREATERVT new.rvt args.atfx /DirectShapeCreationMode=2", "DirectShapeCreationMode = 2")]
        public void BadArgumentsStopBeforeTheEngine(string commandLine, string message)
        {
            // The files exist so that each failure comes from the argument check, not from a
            // missing file; the command line is split on spaces into separate arguments.
            engine.Write("args.rvt", Model);
            engine.Write("args.atfx", Model);
            var result = engine.Run(commandLine.Split(' '));
            Assert.NotEqual(0, result.ExitCode);
            Assert.Contains(message, result.Errors);
        }
    }
}
