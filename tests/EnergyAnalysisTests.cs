// Part 002: energy analysis, its commands started by the host stand-in through the manifest; the export and
// submission against the analysis service stand-in (stubs/EnergyService); results and dashboards opened in the
// browser.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EnergyAnalysis;
using EnergyAnalysis.Helpers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so tests that change the shared
    /// sign-in never overlap.
    /// </summary>
    [Collection("Sign-in")]
    public class EnergyAnalysisTests
    {
        private static readonly int port;

        /// <summary>
        /// Port 0 lets the operating system choose a free loopback port, which is read and released
        /// at once. It is published in ENERGY_ANALYSIS_URL before any test runs, and the service
        /// process is later started on that same port.
        /// </summary>
        static EnergyAnalysisTests()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Environment.SetEnvironmentVariable("ENERGY_ANALYSIS_URL", "http://localhost:" + port);
        }

        /// <summary>
        /// Writes the model JSON to a unique temporary file and opens it as the active document of
        /// a new UI application.
        /// </summary>
        private static UIApplication OpenInHost(string model)
        {
            string path = Path.Combine(Path.GetTempPath(), "ea-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, model);
            UIApplication uiApp = new UIControlledApplication(new ControlledApplication()).getUIApplication();
            uiApp.ActiveUIDocument = new UIDocument(Document.Open(path));
            return uiApp;
        }

        [Fact]
        public void HostListsTheCommandsAndTheSubmissionStopsAtItsWpfDialogUnderMono()
        {
            // The commands list the buttons, open a document and run the submission. Reaching its
            // WPF dialog under mono leaves PresentationFramework in the output.
            string output = HostRunner.Run("buttons\nnew\nrun Generate Insight");
            Assert.Contains("command Generate Insight", output);
            Assert.Contains("command Show Insight Results", output);
            Assert.Contains("command Insight 360", output);
            Assert.Contains("PresentationFramework", output);
        }

        [Fact]
        public void TheExportedModelsSpacesReachTheServiceWhichAnswersADashboardPath()
        {
            UIApplication uiApp = OpenInHost(@"{""Title"": ""Office"", ""Elements"": [
                {""Id"": 1, ""Class"": ""Space"", ""Name"": ""Lobby"", ""Properties"": {""Area"": 40.0}},
                {""Id"": 2, ""Class"": ""Space"", ""Name"": ""Studio""}, {""Id"": 3, ""Class"": ""Wall"", ""Name"": ""W1""}]}");
            string gbxmlPath = "";
            // The export reports the file it wrote through gbxmlPath.
            new RevitApiHelper(uiApp).ExportGbxml(uiApp, "Exporting GBXML", "Office", ref gbxmlPath);

            // The service gets the port as its argument. Its first line, "listening", is awaited
            // before the client sends anything.
            var info = new ProcessStartInfo("mono", "EnergyService.exe " + port) { WorkingDirectory = HostRunner.BinFolder, UseShellExecute = false, RedirectStandardOutput = true };
            using (Process service = Process.Start(info))
            {
                try
                {
                    Assert.Equal("[energy service] listening", service.StandardOutput.ReadLine());
                    var client = new InsightClient(new LogCommentToJournal(uiApp));
                    string reply = client.Simulate(gbxmlPath, Constants.InsightRunType.Annual, "token-1").Result;
                    Assert.Equal("{\"dashboardPath\": \"/dashboard/1\"}", reply);
                    // Only the two Space elements reach the service and the Wall does not; Studio
                    // counts even without properties.
                    Assert.Equal("[energy service] Annual run of 2 spaces: Lobby, Studio", service.StandardOutput.ReadLine());

                    // Without a token the service refuses; the reply carries its error and names no dashboard.
                    reply = client.Simulate(gbxmlPath, Constants.InsightRunType.Annual, "").Result;
                    Assert.Contains("errorMessage", reply);
                    Assert.DoesNotContain("dashboardPath", reply);
                }
                finally
                {
                    service.Kill();
                }
            }
        }

        // Mono cannot open an address in a browser (Process.Start of a URL throws "Cannot find the specified file"),
        // so the browser start is where a dashboard or results path ends here.
        [Fact]
        public void EachDashboardRequestReachesTheBrowserStart()
        {
            // Each combination of the two optional arguments ends in the browser start and throws
            // Win32Exception. The using disposes the object afterwards.
            using (var insight360 = new ShowInsight360())
            {
                Assert.Throws<Win32Exception>(() => insight360.Show(42, null));
                Assert.Throws<Win32Exception>(() => insight360.Show(null, Guid.NewGuid()));
                Assert.Throws<Win32Exception>(() => insight360.Show(null, null));
            }
        }

        [Fact]
        public void StoredResultsOpenForTheUserWhoSubmittedThemOnly()
        {
            UIApplication uiApp = OpenInHost(@"{""Title"": ""Office"", ""Elements"": []}");
            // The result path is stored under user-1 for the Annual run of this document.
            new RevitApiHelper(uiApp).StoreResultPath(uiApp, Constants.InsightRunType.Annual, "/dashboard/7", "user-1", "Office");
            try
            {
                // Signed in as the submitter, showResults goes on to the browser start and throws.
                // As user-2 it returns without reaching it.
                AdWebServicesBase.GetInstance().SignInForTest("user-1", "token-1");
                Assert.Throws<Win32Exception>(() => new ShowInsightX().showResults(uiApp));

                AdWebServicesBase.GetInstance().SignInForTest("user-2", "token-2");
                new ShowInsightX().showResults(uiApp);
            }
            finally
            {
                // The finally clears the sign-in back to empty values even when an assertion
                // fails, for the next test in the collection.
                AdWebServicesBase.GetInstance().SignInForTest("", "");
            }
        }
    }
}
