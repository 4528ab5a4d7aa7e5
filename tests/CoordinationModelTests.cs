// Part 027: the external data type server for cloud model views, started by the host stand-in through its manifest
// (typed `link NAME`, `update`); its cloud calls go to the cloud stand-in (stubs/CloudService) through the cloud SDK
// stand-in, its drawings through the drawing library stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Autodesk.CoordinationModelDB;
using Autodesk.CoordinationModelDB.ForgeUtils;
using Autodesk.Forge.Model;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Exercises the external data type server for cloud model views. Tests run it either
    /// in-process, using the server that the application registers at startup, or through the host
    /// runner, which types commands such as link and update. Tests that need the cloud start a
    /// separate cloud process that answers request paths from a JSON file, and they point the code
    /// at it through CLOUD_API_URL. Sign-in is process-wide state: a test signs in before calling
    /// the cloud and signs out with empty strings in finally. The xUnit collection keeps these
    /// tests from running in parallel with others that share that state.
    /// </summary>
    [Collection("Sign-in")]
    public class CoordinationModelTests
    {
        private const string Project = "b.p1", Item = "urn:adsk.wipprod:dm.lineage:tower";
        private const string ItemPath = "/data/v1/projects/" + Project + "/items/" + Item;
        private static readonly BIM360ExternalDataTypeServer server;

        /// <summary>
        /// OnStartup registers the server with the external data type service; it is then fetched
        /// from that service by its server id.
        /// </summary>
        static CoordinationModelTests()
        {
            new CoordinationModelApplication().OnStartup(new ControlledApplication());
            var service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService);
            server = (BIM360ExternalDataTypeServer)service.GetServer(new Guid("4BA88162-E72E-4901-B446-1E25081AD74A"));
        }

        private static string VersionUrn(int version) { return "urn:adsk.wipprod:fs.file:vf.tower?version=" + version; }

        /// <summary>
        /// A derivative id is the version URN's UTF-8 bytes in Base64, the form that the derivative
        /// paths and manifests below use.
        /// </summary>
        private static string DerivativeId(int version) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(VersionUrn(version))); }

        /// <summary>
        /// For example, SvfUrn(2, "{3D}") ends with "/output/Resource/3D View/{3D}/{3D}.svf" after
        /// the base64 id.
        /// </summary>
        private static string SvfUrn(int version, string view) { return "urn:adsk.viewing:fs.file:" + DerivativeId(version) + "/output/Resource/3D View/" + view + "/" + view + ".svf"; }

        /// <summary>The manifest of a version translated to svf: its property database and one 3D view.</summary>
        private static JObject SvfManifest(int version, string view)
        {
            return JObject.Parse(@"{""urn"": """ + DerivativeId(version) + @""", ""derivatives"": [{""outputType"": ""svf"", ""children"": [
                {""type"": ""resource"", ""role"": ""Autodesk.CloudPlatform.PropertyDatabase"", ""urn"": ""urn:adsk.viewing:fs.file:" + DerivativeId(version) + @"/output/Resource/model.sdb""},
                {""type"": ""geometry"", ""role"": ""3d"", ""children"": [{""role"": ""graphics"", ""urn"": """ + SvfUrn(version, view) + @"""}]}]}]}");
        }

        /// <summary>The tower item in the cloud: three versions, newest first; version 3 has only a view "Level 1",
        /// versions 1 and 2 the view "{3D}"; version 2's view is a small model file.</summary>
        private static JObject Cloud()
        {
            // Keys are request paths and values are the JSON answered for them, so each entry
            // stands for one cloud call.
            var cloud = new JObject();
            // The item's tip points at version 3, the newest.
            cloud[ItemPath] = JObject.Parse(@"{""data"": {""relationships"": {""tip"": {""data"": {""id"": """ + VersionUrn(3) + @"""}}}}}");
            var versions = new JArray();
            foreach (int version in new[] { 3, 2, 1 })
            {
                // Each version's display label is its number plus 10; for example, version 2 is
                // shown as "12".
                versions.Add(JObject.Parse(@"{""attributes"": {""versionNumber"": " + version + @", ""extension"": {""data"": {""revisionDisplayLabel"": """ + (version + 10) + @"""}}},
                    ""relationships"": {""derivatives"": {""data"": {""id"": """ + DerivativeId(version) + @"""}}}}"));
                cloud["/modelderivative/v2/designdata/" + DerivativeId(version) + "/manifest"] = SvfManifest(version, version == 3 ? "Level 1" : "{3D}");
            }
            cloud[ItemPath + "/versions"] = new JObject { ["data"] = versions };
            // The svf file of version 2 is served under its manifest path, and the outline test
            // reads these two vertices from it.
            cloud["/modelderivative/v2/designdata/" + DerivativeId(2) + "/manifest/" + SvfUrn(2, "{3D}")] = JObject.Parse(@"{""Vertices"": [[1, 2, 3], [-4, 5, 0.5]]}");
            return cloud;
        }

        /// <summary>Starts the cloud stand-in with these answers on a free port that CLOUD_API_URL names.</summary>
        private static Process StartCloud(JObject answers)
        {
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // for the cloud process to bind.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string data = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(data, answers.ToString());
            // Set on this process so that the in-process cloud calls and the helpers reach the
            // cloud started here.
            Environment.SetEnvironmentVariable("CLOUD_API_URL", "http://localhost:" + port);
            var info = new ProcessStartInfo("mono", $"CloudService.exe {port} {data}") { WorkingDirectory = HostRunner.BinFolder, UseShellExecute = false, RedirectStandardOutput = true };
            Process cloud = Process.Start(info);
            // Blocks until the cloud prints its ready line, so no request is sent before it
            // listens.
            Assert.Equal("[cloud] listening", cloud.StandardOutput.ReadLine());
            return cloud;
        }

        private static string Stop(Process cloud)
        {
            // Killing the process ends its output, so ReadToEnd returns everything it logged,
            // including the requests it received.
            cloud.Kill();
            return cloud.StandardOutput.ReadToEnd();
        }

        private static ExternalDataInstance Link(string version, string displayVersion)
        {
            // The stored Version and DisplayVersion differ, as in the cloud data: version 1 is
            // shown as "11".
            var properties = new Dictionary<string, string> { { "ProjectId", Project }, { "ItemId", Item }, { "ViewName", "{3D}" }, { "Version", version }, { "DisplayVersion", displayVersion } };
            return new ExternalDataInstance(Guid.NewGuid(), server.GetServerId(), properties) { DisplayName = "Tower.rvt - {3D}" };
        }

        [Fact]
        public void TheHostLinksTheChosenModelViewPlacesItByItsOutlineAndDrawsIt()
        {
            string model = Path.Combine(Path.GetTempPath(), "tower-" + Guid.NewGuid().ToString("N") + ".svf");
            File.WriteAllText(model, @"{""Vertices"": [[0, 0, 0], [10, 4, 0], [2, -1, 3]]}");
            // The script creates a document, links through the named server using the JSON choice,
            // links again with an empty choice, and then asks for a server that does not exist.
            string output = HostRunner.Run("new\nlink EGnyte Drive\n"
                + @"{""ProjectId"": ""b.p1"", ""ItemId"": ""urn:i1"", ""ModelName"": ""Tower.rvt"", ""ViewName"": ""{3D}"", ""FolderChain"": ""Project Files"", ""ViewFullUrl"": """ + model + @""", ""CurrentVersion"": ""4"", ""DisplayVersion"": ""D""}"
                + "\nlink EGnyte Drive\n\nlink Nothing");
            Assert.Contains("started Cloud model views: Succeeded", output);
            Assert.Contains("linked Tower.rvt - {3D}: " + model, output);
            // Five columns; the stored version stays out of them, the display version is shown as the version.
            Assert.Contains("  ModelName: Tower.rvt | ViewName: {3D} | Status:  | Path: Project Files | Version: D", output);
            // The outline is the box around the three vertices: x from 0 to 10, y from -1 to 4, z
            // from 0 to 3.
            Assert.Contains("outline (0, -1, 0) - (10, 4, 3)", output);
            Assert.Contains("[drawing] " + model + ": 3 vertices, Shading", output);
            // An empty choice links nothing; a name no server has is an error.
            Assert.Contains("nothing linked", output);
            Assert.Contains("error: no external data type server named Nothing", output);
        }

        [Fact]
        public void TheSameSourceLinkedTwiceSharesOneIdUntilItsLinkIsRemoved()
        {
            string choice = @"{""ModelName"": ""Tower.rvt"", ""ViewName"": ""{3D}"", ""ViewFullUrl"": ""/nowhere/tower.svf""}";
            TextReader input = Console.In;
            try
            {
                // AddData reads the user's choice from standard input, one line per call, so three
                // identical choices are queued for the three calls.
                Console.SetIn(new StringReader(choice + "\n" + choice + "\n" + choice + "\n"));
                var document = Document.New("Room");
                ExternalDataInstance first = server.AddData(document), second = server.AddData(document);
                // The same source gives back the same instance id while its first link still
                // exists.
                Assert.Equal(first.Id, second.Id);
                // A source that cannot be read gives no outline.
                Assert.Null(server.GetOutline(document, new View(document), first));
                server.DataRemoved(document, first);
                // Once the link is removed, the same source gets a fresh id.
                Assert.NotEqual(first.Id, server.AddData(document).Id);
            }
            finally
            {
                // Restoring the original reader keeps the queued input from leaking into other
                // tests.
                Console.SetIn(input);
            }
        }

        [Fact]
        public void ANewerVersionWithTheViewGivesANewInstanceAndTheNewestGivesNull()
        {
            Process cloud = StartCloud(Cloud());
            try
            {
                AdWebServicesBase.GetInstance().SignInForTest("user-1", "token-1");
                ExternalDataInstance current = Link("1", "11");
                // Versions are searched newest first. Version 3 has no "{3D}" view, so version 2
                // is the newest one that has it.
                ExternalDataInstance newer = server.GetLatestVersion(current);
                // Version 3 lacks the view, so version 2 is taken, with its display label.
                Assert.Equal(current.Id, newer.Id);
                Assert.Equal("2", newer.GetPropertiesInformation()["Version"]);
                Assert.Equal("12", newer.GetPropertiesInformation()["DisplayVersion"]);
                Assert.Equal(ForgeAddresses.ModelDerivativeBasePath + DerivativeId(2) + "/manifest/" + SvfUrn(2, "{3D}"), newer.DataSource);
                // Its model file is downloaded from the cloud for its outline.
                Outline outline = server.GetOutline(null, null, newer);
                // The box around version 2's vertices (1, 2, 3) and (-4, 5, 0.5) runs from (-4, 2,
                // 0.5) to (1, 5, 3).
                Assert.Equal(new[] { -4.0, 2, 0.5, 1, 5, 3 }, new[] { outline.MinimumPoint.X, outline.MinimumPoint.Y, outline.MinimumPoint.Z, outline.MaximumPoint.X, outline.MaximumPoint.Y, outline.MaximumPoint.Z });

                // A link already at the newest version that has its view gives null, even though
                // version 3 exists.
                Assert.Null(server.GetLatestVersion(Link("2", "12")));
                // A link without its item is not looked up.
                Assert.Null(server.GetLatestVersion(new ExternalDataInstance(Guid.NewGuid(), server.GetServerId(), new Dictionary<string, string> { { "ProjectId", Project } })));
            }
            finally
            {
                // Signing out in finally keeps a failed assertion from leaving the next test
                // signed in.
                AdWebServicesBase.GetInstance().SignInForTest("", "");
                Stop(cloud);
            }
        }

        [Fact]
        public void NotSignedInTheSignInIsOfferedOnceAndTheCloudIsNotCalled()
        {
            Process cloud = StartCloud(Cloud());
            string output, requests;
            try
            {
                // The host runs as its own process, so CLOUD_API_URL is passed to it explicitly;
                // no sign-in is made there.
                output = HostRunner.Run("new\nlink EGnyte Drive\n"
                    + @"{""ProjectId"": ""b.p1"", ""ItemId"": """ + Item + @""", ""ModelName"": ""Tower.rvt"", ""ViewName"": ""{3D}"", ""ViewFullUrl"": ""/nowhere/tower.svf"", ""CurrentVersion"": ""1"", ""DisplayVersion"": ""11""}"
                    + "\nupdate\nupdate", new Dictionary<string, string> { { "CLOUD_API_URL", Environment.GetEnvironmentVariable("CLOUD_API_URL") } });
            }
            finally
            {
                requests = Stop(cloud);
            }
            // Two updates offer the sign-in only once, and both report the link as up to date.
            Assert.Equal(1, output.Split('\n').Count(line => line == "[sign-in] not signed in"));
            Assert.Equal(2, output.Split('\n').Count(line => line == "up to date: Tower.rvt - {3D}"));
            // An empty log means the cloud received no request at all.
            Assert.Equal("", requests);
        }

        [Fact]
        public void TheManifestGivesThePropertyDatabaseItsFilesTheModelDataAndTheGraphicsOfSvfDerivativesOnly()
        {
            // The same base URN is used for every resource, so file names can be compared relative
            // to output/Resource.
            string b = "urn:adsk.viewing:fs.file:BASE";
            var manifest = new Autodesk.CoordinationModelDB.Derivatives.Manifest(new DynamicJsonResponse(JObject.Parse(@"{""urn"": ""BASE"", ""derivatives"": [
                {""outputType"": ""svf"", ""children"": [
                    {""type"": ""resource"", ""role"": ""Autodesk.CloudPlatform.PropertyDatabase"", ""urn"": """ + b + @"/output/Resource/model.sdb""},
                    {""type"": ""resource"", ""role"": ""Autodesk.AEC.ModelData"", ""urn"": """ + b + @"/output/Resource/AECModelData.json""},
                    {""type"": ""resource"", ""role"": ""thumbnail"", ""urn"": """ + b + @"/output/Resource/thumb.png""},
                    {""type"": ""geometry"", ""role"": ""3d"", ""children"": [
                        {""role"": ""graphics"", ""urn"": """ + b + @"/output/Resource/3D View/{3D}/{3D}.svf""},
                        {""role"": ""thumbnail"", ""urn"": """ + b + @"/output/Resource/3D View/{3D}/thumb.png""}]}]},
                {""outputType"": ""obj"", ""children"": [{""type"": ""resource"", ""role"": ""Autodesk.AEC.ModelData"", ""urn"": """ + b + @"/obj/data.json""}]},
                {""outputType"": ""svf"", ""children"": [{""type"": ""geometry"", ""role"": ""3d"", ""children"": [{""role"": ""graphics"", ""urn"": """ + b + @"/other/a.svf""}]}]}]}")));
            // Only the svf outputs count. Thumbnails, the obj output and the second svf's graphics
            // under /other add nothing to the expected list.
            List<DerivativeResourceInfo> resources = DerivativeManifestsUtils.FindRelevantResources(manifest);
            string[] files = { "objects_attrs", "objects_vals", "objects_avs", "objects_offs", "objects_ids" };
            // The property database brings five gzipped object files from its folder, followed by
            // the model data and the view's graphics; local names are relative to output/Resource.
            Assert.Equal(new[] { "model.sdb" }.Concat(files.Select(f => f + ".json.gz")).Concat(new[] { "AECModelData.json", "3D View/{3D}/{3D}.svf" }), resources.Select(r => r.LocalFileName));
            // The five extra files share the property database's folder, so their URNs are built
            // from that folder.
            Assert.Equal(new[] { b + "/output/Resource/model.sdb" }.Concat(files.Select(f => b + "/output/Resource/" + f + ".json.gz")), resources.Take(6).Select(r => r.Urn));
        }

        [Fact]
        public void TheBrowsersHelpersFindAnItemsLastVersionAViewsAddressAndTheFoldersItemsWithTheBearerToken()
        {
            JObject answers = Cloud();
            // The tip is moved to version 2 so the last-version helper must follow the tip and not
            // pick the highest version number.
            answers[ItemPath]["data"]["relationships"]["tip"]["data"]["id"] = VersionUrn(2);
            Process cloud = StartCloud(answers);
            try
            {
                AdWebServicesBase.GetInstance().SignInForTest("user-1", "token-1");
                string version = Utils.GetItemLastVersion(Project, Item).Result;
                Assert.Equal(VersionUrn(2), version);
                // Converting to a derivative service URN and back gives the original version URN.
                Assert.Equal(version, version.AsDerivativeServiceUrn().AsUrn());
                Assert.Equal(ForgeAddresses.ModelDerivativeBasePath + DerivativeId(2) + "/manifest/" + SvfUrn(2, "{3D}"),
                    Utils.GetSvfUri(Project, version.AsDerivativeServiceUrn(), "3D View/{3D}/{3D}.svf").Result);
                // A bare file name that is not the full path under output/Resource finds no svf,
                // so the helper gives null.
                Assert.Null(Utils.GetSvfUri(Project, version.AsDerivativeServiceUrn(), "{3D}.svf").Result);

                var folder = new DynamicJsonResponse(JObject.Parse(@"{""data"": [{""type"": ""folders"", ""id"": ""f1"", ""attributes"": {""displayName"": ""Plans""}},
                    {""type"": ""items"", ""id"": ""i1"", ""attributes"": {""displayName"": ""Tower.rvt""}}]}"));
                // Entries of type folders become folders and other entries become items, each with
                // its id and display name.
                Assert.Equal(new[] { "True f1 Plans", "False i1 Tower.rvt" }, BIMItem.GetItems(folder).Select(i => i.IsFolder + " " + i.Id + " " + i.Name));

                // The delegating handler adds the bearer token that the cloud asks for.
                var client = new HttpClient(new ForgeClientDelegatingHandler { InnerHandler = new HttpClientHandler() });
                // The request goes straight to the cloud, without the helpers, so an OK answer
                // comes only from the token the handler adds.
                Assert.Equal(HttpStatusCode.OK, client.GetAsync(Environment.GetEnvironmentVariable("CLOUD_API_URL") + ItemPath).Result.StatusCode);
            }
            finally
            {
                AdWebServicesBase.GetInstance().SignInForTest("", "");
                Stop(cloud);
            }
        }
    }
}
