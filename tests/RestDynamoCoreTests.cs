// Part 023: the graph-running web service (bin/RestDynamoCore.exe) started as its users start it, and graphs
// posted to its endpoint: the example graph (examples/runner/point.json: two sliders, a point made of them,
// shown and set as output), a graph that waits while another request arrives, a dependency folder's definition
// and package library run by a graph, a graph that cannot be opened.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// This class starts the service program once: it picks a free port, starts the program with
    /// that address, blocks until the program reports that it is listening, and kills the process
    /// on Dispose.
    /// </summary>
    public class RestDynamoCoreService : IDisposable
    {
        private readonly Process process;

        public RestDynamoCoreService()
        {
            // Binding port 0 lets the system choose a free port. The listener is stopped right
            // away so that the service can bind the same port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The program runs under mono from the bin folder with standard output redirected, so
            // that its lines can be watched.
            var info = new ProcessStartInfo("mono", "RestDynamoCore.exe") { WorkingDirectory = HostRunner.BinFolder, UseShellExecute = false, RedirectStandardOutput = true };
            // The service learns its address from the DYNAMO_RUNNER_URL environment variable.
            info.EnvironmentVariables["DYNAMO_RUNNER_URL"] = Url;
            var listening = new ManualResetEventSlim();
            process = Process.Start(info);
            // The handler is attached before BeginOutputReadLine starts reading, so no line is
            // missed. Only a line beginning with the listening message releases the wait.
            process.OutputDataReceived += (_, line) => { if (line.Data?.StartsWith("[dynamo runner] listening") == true) listening.Set(); };
            process.BeginOutputReadLine();
            // The constructor allows up to a minute for startup before it fails the test.
            Assert.True(listening.Wait(60000), "the service did not start");
        }

        public string Url { get; }

        public (HttpStatusCode, string) Post(string graph, string dependencyPath = null)
        {
            // When a dependency folder is given, it is escaped and sent as the dependencyPath
            // query parameter; null sends the bare endpoint.
            var request = (HttpWebRequest)WebRequest.Create(Url + "/graph/execute" + (dependencyPath == null ? "" : "?dependencyPath=" + Uri.EscapeDataString(dependencyPath)));
            request.Method = "POST";
            request.ContentType = "application/json";
            using (var writer = new StreamWriter(request.GetRequestStream())) writer.Write(graph);
            HttpWebResponse response;
            // A non-success status surfaces as a WebException that carries the response. It is
            // caught so the caller receives the status and body, while a failure with no response
            // still throws.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return (response.StatusCode, reader.ReadToEnd());
        }

        public void Dispose()
        {
            // Dispose ends the service by killing its process, then releases the process handle.
            process.Kill();
            process.Dispose();
        }
    }

    /// <summary>The library of a user's package in the dependency-folder test (the test copies this assembly there).</summary>
    public static class ShapesLibrary
    {
        /// <summary>
        /// The dependency test's graph calls this method by the signature Tests.ShapesLibrary.Half;
        /// given 9, it returns 4.5.
        /// </summary>
        public static double Half(double value) => value / 2;
    }

    /// <summary>
    /// The class fixture gives every test here one shared service, started before the first test
    /// and disposed after the last.
    /// </summary>
    public class RestDynamoCoreTests : IClassFixture<RestDynamoCoreService>
    {
        /// <summary>
        /// The example graph is read once for the class, from the examples folder beside the bin
        /// folder.
        /// </summary>
        private static readonly string PointGraph = File.ReadAllText(Path.Combine(HostRunner.BinFolder, "..", "examples", "runner", "point.json"));

        private readonly RestDynamoCoreService service;

        public RestDynamoCoreTests(RestDynamoCoreService service)
        {
            this.service = service;
        }

        [Fact]
        public void TheReplyHoldsTheOutputComputedFromTheInputsAndThePointsGeometry()
        {
            var (status, body) = service.Post(PointGraph);
            Assert.Equal(HttpStatusCode.OK, status);
            JObject reply = JObject.Parse(body);
            Assert.Equal("a1e6c1d2b3f44c5d8e9f0a1b2c3d4e53", (string)reply["Outputs"].Single()["Id"]);
            // The output is the point built from the two sliders' values, X 3 and Y 4.5, in its
            // text form.
            Assert.Equal("Point(X = 3, Y = 4.5, Z = 0)", (string)reply["Outputs"].Single()["Value"]);
            JToken entry = reply["Geometry"].Single()["GeometryEntries"].Single();
            // PointVertices holds the point's coordinates as base64 of three 4-byte floats, read
            // here at offsets 0, 4 and 8.
            byte[] vertices = Convert.FromBase64String((string)entry["PointVertices"]);
            Assert.Equal(new[] { 3f, 4.5f, 0f }, Enumerable.Range(0, 3).Select(i => BitConverter.ToSingle(vertices, 4 * i)));
        }

        [Fact]
        public void ARequestWhileAGraphRunsAnswersBusy()
        {
            // An integer slider feeds Thread.Sleep. The request's input sets the slider to 4000,
            // so running the graph takes about four seconds.
            const string waiting = @"{""Uuid"": ""7c2e4d10-0000-4000-8000-000000000001"", ""Name"": ""Wait"",
              ""Nodes"": [{""ConcreteType"": ""CoreNodeModels.Input.IntegerSlider, CoreNodeModels"", ""Id"": ""7c2e4d10-0000-4000-8000-000000000002"", ""Value"": 0},
                {""ConcreteType"": ""Dynamo.Graph.Nodes.ZeroTouch.DSFunction, DynamoCore"", ""Id"": ""7c2e4d10-0000-4000-8000-000000000003"", ""FunctionSignature"": ""System.Threading.Thread.Sleep@int""}],
              ""Connectors"": [{""Start"": ""7c2e4d10-0000-4000-8000-000000000002"", ""End"": ""7c2e4d10-0000-4000-8000-000000000003""}],
              ""Inputs"": [{""Id"": ""7c2e4d10-0000-4000-8000-000000000002"", ""Value"": ""4000""}], ""Outputs"": [], ""View"": {""NodeViews"": []}}";
            service.Post(PointGraph); // the service's first request is slow to start
            // The waiting graph is posted on a pool thread. Two seconds later it is still
            // sleeping, so the next post arrives while it runs.
            var first = Task.Run(() => service.Post(waiting));
            Thread.Sleep(2000);
            // The busy answer is status 503 with a plain-text body.
            Assert.Equal((HttpStatusCode.ServiceUnavailable, "Service is busy."), service.Post(PointGraph));
            // Result waits for the first post to finish, and the waiting graph is expected to
            // complete normally.
            Assert.Equal(HttpStatusCode.OK, first.Result.Item1);
            // Once the waiting graph is done, the service accepts graphs again.
            Assert.Equal(HttpStatusCode.OK, service.Post(PointGraph).Item1);
        }

        [Fact]
        public void TheDefinitionsAndPackageLibrariesOfTheFirstDependencyFolderRunAndAnotherFolderIsRefused()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rdc-" + Guid.NewGuid().ToString("N"));
            // The folder holds a package named Shapes, with its pkg.json and a bin folder for its
            // library, plus a Definitions folder.
            Directory.CreateDirectory(Path.Combine(folder, "Packages", "Shapes", "bin"));
            Directory.CreateDirectory(Path.Combine(folder, "Definitions"));
            File.WriteAllText(Path.Combine(folder, "Packages", "Shapes", "pkg.json"), @"{""name"": ""Shapes"", ""version"": ""1.0.0""}");
            // The package's library: this test assembly, whose ShapesLibrary the service has no other way to reach.
            File.Copy(typeof(ShapesLibrary).Assembly.Location, Path.Combine(folder, "Packages", "Shapes", "bin", "Tests.dll"));
            // The Power definition sends its two double inputs to Math.Pow and exposes the result
            // as its output.
            File.WriteAllText(Path.Combine(folder, "Definitions", "Power.dyf"), @"{""Name"": ""Power"", ""Nodes"": [
              {""ConcreteType"": ""CoreNodeModels.Input.DoubleInput, CoreNodeModels"", ""Id"": ""00000000-0000-4000-8000-0000000000d1"", ""IsSetAsInput"": true},
              {""ConcreteType"": ""CoreNodeModels.Input.DoubleInput, CoreNodeModels"", ""Id"": ""00000000-0000-4000-8000-0000000000d2"", ""IsSetAsInput"": true},
              {""ConcreteType"": ""Dynamo.Graph.Nodes.ZeroTouch.DSFunction, DynamoCore"", ""Id"": ""00000000-0000-4000-8000-0000000000d3"", ""IsSetAsOutput"": true, ""FunctionSignature"": ""System.Math.Pow@double,double""}],
              ""Connectors"": [{""Start"": ""00000000-0000-4000-8000-0000000000d1"", ""End"": ""00000000-0000-4000-8000-0000000000d3""},
                {""Start"": ""00000000-0000-4000-8000-0000000000d2"", ""End"": ""00000000-0000-4000-8000-0000000000d3""}]}");
            // Sliders 3 and 2, a function naming no loaded type (it fails first) and its absolute value (no value either), the
            // definition's instance (3^2) and the library's half of it.
            const string graph = @"{""Uuid"": ""00000000-0000-4000-8000-0000000000e0"", ""Name"": ""Dependencies"", ""Nodes"": [
              {""ConcreteType"": ""CoreNodeModels.Input.DoubleSlider, CoreNodeModels"", ""Id"": ""00000000-0000-4000-8000-0000000000e1"", ""Value"": 1.0},
              {""ConcreteType"": ""CoreNodeModels.Input.DoubleSlider, CoreNodeModels"", ""Id"": ""00000000-0000-4000-8000-0000000000e2"", ""Value"": 1.0},
              {""ConcreteType"": ""Dynamo.Graph.Nodes.ZeroTouch.DSFunction, DynamoCore"", ""Id"": ""00000000-0000-4000-8000-0000000000e3"", ""FunctionSignature"": ""Shapes.Missing.Area@double""},
              {""ConcreteType"": ""Dynamo.Graph.Nodes.CustomNodes.Function, DynamoCore"", ""Id"": ""00000000-0000-4000-8000-0000000000e4"", ""Definition"": ""Power""},
              {""ConcreteType"": ""Dynamo.Graph.Nodes.ZeroTouch.DSFunction, DynamoCore"", ""Id"": ""00000000-0000-4000-8000-0000000000e5"", ""FunctionSignature"": ""Tests.ShapesLibrary.Half@double""},
              {""ConcreteType"": ""Dynamo.Graph.Nodes.ZeroTouch.DSFunction, DynamoCore"", ""Id"": ""00000000-0000-4000-8000-0000000000e6"", ""FunctionSignature"": ""System.Math.Abs@double""}],
              ""Connectors"": [{""Start"": ""00000000-0000-4000-8000-0000000000e1"", ""End"": ""00000000-0000-4000-8000-0000000000e3""},
                {""Start"": ""00000000-0000-4000-8000-0000000000e1"", ""End"": ""00000000-0000-4000-8000-0000000000e4""},
                {""Start"": ""00000000-0000-4000-8000-0000000000e2"", ""End"": ""00000000-0000-4000-8000-0000000000e4""},
                {""Start"": ""00000000-0000-4000-8000-0000000000e4"", ""End"": ""00000000-0000-4000-8000-0000000000e5""},
                {""Start"": ""00000000-0000-4000-8000-0000000000e3"", ""End"": ""00000000-0000-4000-8000-0000000000e6""}],
              ""Inputs"": [{""Id"": ""00000000-0000-4000-8000-0000000000e1"", ""Value"": ""3""}, {""Id"": ""00000000-0000-4000-8000-0000000000e2"", ""Value"": ""2""}],
              ""Outputs"": [{""Id"": ""00000000-0000-4000-8000-0000000000e3""}, {""Id"": ""00000000-0000-4000-8000-0000000000e4""}, {""Id"": ""00000000-0000-4000-8000-0000000000e5""}, {""Id"": ""00000000-0000-4000-8000-0000000000e6""}],
              ""View"": {""NodeViews"": [{""Id"": ""00000000-0000-4000-8000-0000000000e3"", ""ShowGeometry"": false}, {""Id"": ""00000000-0000-4000-8000-0000000000e4"", ""ShowGeometry"": false},
                {""Id"": ""00000000-0000-4000-8000-0000000000e5"", ""ShowGeometry"": false}, {""Id"": ""00000000-0000-4000-8000-0000000000e6"", ""ShowGeometry"": false}]}}";
            // A service of its own is started here, because the first dependency folder it sees
            // stays its folder; the shared fixture must not be tied to this one.
            using (var own = new RestDynamoCoreService())
            {
                var (status, body) = own.Post(graph, folder);
                Assert.Equal(HttpStatusCode.OK, status);
                // Outputs come in the graph's Outputs order: e3 and e6 have no value, the Power
                // instance gives 9, and Half of it gives 4.5.
                Assert.Equal(new[] { null, "9", "4.5", null }, JObject.Parse(body)["Outputs"].Select(o => (string)o["Value"]));
                // Posting again with the same folder is accepted, even for the example graph.
                Assert.Equal(HttpStatusCode.OK, own.Post(PointGraph, folder).Item1);
                // A different folder is refused with status 500 and the restart text. The first
                // folder still works afterwards, so the refusal left the service unchanged.
                Assert.Equal((HttpStatusCode.InternalServerError, "DynamoService initialized to different set of dependencies, service needs to restart"),
                    own.Post(PointGraph, folder + "-other"));
                Assert.Equal(HttpStatusCode.OK, own.Post(PointGraph, folder).Item1);
            }
        }

        [Fact]
        public void AGraphThatCannotBeOpenedGivesTheOpeningError()
        {
            // Pointing the first connector at a random node id keeps the JSON valid, yet the graph
            // can no longer be opened.
            JObject graph = JObject.Parse(PointGraph);
            graph["Name"] = "Broken";
            graph["Connectors"][0]["Start"] = Guid.NewGuid().ToString();
            var (status, body) = service.Post(graph.ToString());
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            // The error body names the graph by its Name field, here Broken.
            Assert.Equal("Error opening file Broken", body);
        }
    }
}
