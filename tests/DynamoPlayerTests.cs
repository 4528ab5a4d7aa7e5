// Part 016: the player add-in, started by the host stand-in, serving the player program's requests on Idling.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the host as a separate process under mono and points the player at a request file
    /// through an environment variable. It then reads the player's JSON replies back from the
    /// process output.
    /// </summary>
    public class DynamoPlayerTests
    {
        /// <summary>
        /// Width and Source are node ids used both inside the graph text and in the requests' node
        /// details, so a request can address those two inputs.
        /// </summary>
        private const string Width = "0b6f1f4e-1111-4a52-9f3c-000000000001";
        private const string Source = "0b6f1f4e-1111-4a52-9f3c-000000000004";

        /// <summary>
        /// The graph has a number input Width set to 2.5, a text input Label set to "room", a Watch
        /// node Shown fed by both, and a file input Source set to "plan.txt".
        /// </summary>
        private const string Graph = @"{""Name"": ""Area"", ""Nodes"": [
  {""ConcreteType"": ""CoreNodeModels.Input.DoubleInput, VisualProgramming"", ""Id"": """ + Width + @""", ""Name"": ""Width"", ""IsSetAsInput"": true, ""Value"": ""2.5""},
  {""ConcreteType"": ""CoreNodeModels.Input.StringInput, VisualProgramming"", ""Id"": ""0b6f1f4e-1111-4a52-9f3c-000000000002"", ""Name"": ""Label"", ""IsSetAsInput"": true, ""Value"": ""room""},
  {""ConcreteType"": ""CoreNodeModels.Watch, VisualProgramming"", ""Id"": ""0b6f1f4e-1111-4a52-9f3c-000000000003"", ""Name"": ""Shown""},
  {""ConcreteType"": ""CoreNodeModels.Input.Filename, VisualProgramming"", ""Id"": """ + Source + @""", ""Name"": ""Source"", ""IsSetAsInput"": true, ""Value"": ""plan.txt""}],
 ""Connectors"": [{""Start"": """ + Width + @""", ""End"": ""0b6f1f4e-1111-4a52-9f3c-000000000003""},
  {""Start"": ""0b6f1f4e-1111-4a52-9f3c-000000000002"", ""End"": ""0b6f1f4e-1111-4a52-9f3c-000000000003""}],
 ""Inputs"": [], ""Bindings"": [], ""View"": {""Zoom"": 1.0}}";

        [Fact]
        public void PlayerRequestsAreServedOnIdlingAndAnswered()
        {
            string folder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string graph = Path.Combine(folder, "area.dyn");
            File.WriteAllText(graph, Graph);
            // The node details set Width to "4". Request 5 reuses them with the id switched to
            // Source and the value emptied, so that play leaves the file input blank.
            var nodeDetails = new JArray(new JObject(new JProperty("Id", Width), new JProperty("Value", "4"))).ToString();
            // Requests are written one compact JSON object per line, in the order their replies
            // are checked: nodeinfo, play, save, clean, and a second play. The clean request
            // carries no id or path.
            File.WriteAllLines(Path.Combine(folder, "requests.txt"), new[]
            {
                new JObject(new JProperty("id", "1"), new JProperty("path", graph), new JProperty("action", "nodeinfo")),
                new JObject(new JProperty("id", "2"), new JProperty("path", graph), new JProperty("action", "play"), new JProperty("nodedetails", nodeDetails)),
                new JObject(new JProperty("id", "3"), new JProperty("path", graph), new JProperty("action", "save")),
                new JObject(new JProperty("action", "clean")),
                new JObject(new JProperty("id", "5"), new JProperty("path", graph), new JProperty("action", "play"), new JProperty("nodedetails", nodeDetails.Replace(Width, Source).Replace("\"4\"", "\"\""))),
            }.Select(r => r.ToString(Newtonsoft.Json.Formatting.None)));

            // Waits for five replies, then types a save of the host document to model.json and
            // waits for the docname line.
            string output = Session(Path.Combine(folder, "requests.txt"), 5, "save " + Path.Combine(folder, "model.json"), "\"docname\"");
            // A reply line starts with "[player] ", which is 9 characters, so Substring(9) leaves
            // the JSON. Lines without "result", such as the docname line, are dropped.
            var replies = output.Split('\n').Where(l => l.StartsWith("[player] {") && l.Contains("\"result\"")).Select(l => JObject.Parse(l.Substring(9))).ToList();
            Assert.Equal(new[] { "nodeinfocompleted", "success", "saveok", "cleanok", "errors" }, replies.Select(r => (string)r["result"]));

            // resultdetails is itself a JSON string, so it is parsed a second time. Node info
            // reports the graph's stored 2.5, not the 4 played later.
            var inputs = JArray.Parse((string)replies[0]["resultdetails"]);
            Assert.Equal("2.5", (string)inputs.Single(n => (string)n["NickName"] == "Width")["Value"]);
            // The watch value is JSON again. Its children hold Width's played 4 and Label's
            // "room", the two nodes connected into Shown.
            var watch = JObject.Parse((string)JArray.Parse((string)replies[1]["resultdetails"]).Single(n => (string)n["NickName"] == "Shown")["Value"]);
            Assert.Equal(new[] { "4", "room" }, watch["Children"].Select(c => (string)c["Text"]));

            // A graph whose file input lacks its file is not run: the reply asks for the input.
            var missing = JArray.Parse((string)replies[4]["resultdetails"]);
            Assert.True((bool)missing.Single(n => (string)n["NickName"] == "Source")["ActionNeeded"]);
            Assert.Null((string)missing.Single(n => (string)n["NickName"] == "Shown")["Value"]);

            // The save request rewrote the graph file in place: Width now stores the played 4, and
            // its node type and the View section are still there.
            var saved = JObject.Parse(File.ReadAllText(graph));
            Assert.Equal("4", (string)saved["Nodes"].Single(n => (string)n["Id"] == Width)["Value"]);
            Assert.Contains("DoubleInput", (string)saved["Nodes"].Single(n => (string)n["Id"] == Width)["ConcreteType"]);
            Assert.NotNull(saved["View"]);
            // The docname reply names only the saved file, without its folder.
            Assert.Contains("[player] {\"docname\":\"model.json\"}", output);
        }

        /// <summary>Starts the host with a new document, presses the player command, idles until the player has
        /// had the replies, then types the closing command and idles until the awaited text shows.</summary>
        private static string Session(string requests, int replies, string closing, string awaited)
        {
            // Starts Host.exe under mono from the build folder with all three streams redirected,
            // so commands can be typed in and every line collected.
            var info = new ProcessStartInfo("mono", "Host.exe")
            {
                WorkingDirectory = HostRunner.BinFolder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // The player takes its request file from this variable of the child process.
            info.EnvironmentVariables["PLAYER_REQUESTS"] = requests;
            var output = new StringBuilder();
            // Lines arrive on reader threads while the loop reads the text, so both sides lock the
            // same builder.
            string Text() { lock (output) return output.ToString(); }
            using (var host = new Process { StartInfo = info })
            {
                // Null Data marks the end of a stream and is skipped. Each line gets its '\n' back
                // so callers can split the text.
                DataReceivedEventHandler collect = (s, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
                host.OutputDataReceived += collect;
                host.ErrorDataReceived += collect;
                host.Start();
                host.BeginOutputReadLine();
                host.BeginErrorReadLine();
                // A new document is opened before the player command is pressed.
                host.StandardInput.WriteLine("new");
                host.StandardInput.WriteLine("run ID_PLAYLIST_DYNAMO");
                var clock = Stopwatch.StartNew();
                bool closed = false;
                // Each pass checks the collected text. Once the reply count reaches the expected
                // number, the closing command is sent once (closed stops a repeat). After that the
                // loop waits for the awaited text. After 60 seconds it gives up and the text so
                // far is returned.
                while (clock.Elapsed < TimeSpan.FromSeconds(60))
                {
                    string text = Text();
                    if (closed && text.Contains(awaited)) break;
                    if (!closed && text.Split('\n').Count(l => l.StartsWith("[player] {") && l.Contains("\"result\"")) >= replies)
                    {
                        host.StandardInput.WriteLine(closing);
                        closed = true;
                    }
                    // Requests are served on idling, so an idle command every 100 ms is what moves
                    // the player forward.
                    host.StandardInput.WriteLine("idle");
                    Thread.Sleep(100);
                }
                // Quitting, then closing input, ends the host; it is killed if it has not exited
                // within 30 seconds. The last pause gives the asynchronous readers time to hand
                // over their final lines.
                host.StandardInput.WriteLine("quit");
                host.StandardInput.Close();
                if (!host.WaitForExit(30000)) host.Kill();
                Thread.Sleep(200);
                return Text();
            }
        }
    }
}
