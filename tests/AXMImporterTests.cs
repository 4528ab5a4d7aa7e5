// Part 001: the model-file import server, started by the host stand-in through its manifest and reached
// through the host's import of a model file (`import FILE`).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using AXMImporterWrapper;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class AXMImporterTests
    {
        private const string Faces = @"""Faces"": [[0, 3, 2, 1], [4, 5, 6, 7], [0, 1, 5, 4], [1, 2, 6, 5], [2, 3, 7, 6], [3, 0, 4, 7]]";

        private static string Box(string name, string more)
        {
            return @"{""Name"": """ + name + @""", " + more + @"""Vertices"": [[0, 0, 0], [4, 0, 0], [4, 2, 0], [0, 2, 0], [0, 0, 3], [4, 0, 3], [4, 2, 3], [0, 2, 3]], " + Faces + "}";
        }

        // A block on two levels, a slab with no layer and no level, and two instances of a group (a cell):
        // a kiosk on the upper level, turned a quarter about the vertical, and a tree on layer Trees.
        private static readonly string Site = @"{""Version"": 30, ""Levels"": [{""Name"": ""L1"", ""Elevation"": 0}, {""Name"": ""L2"", ""Elevation"": 12}],
            ""Histories"": [{""Bodies"": [" + Box("Block", @"""Levels"": [""L1"", ""L2""], ") + @",
                {""Name"": ""Slab"", ""Vertices"": [[-5, -5, 0], [25, -5, 0], [25, 25, 0], [-5, 25, 0]], ""Faces"": [[0, 1, 2, 3]]}],
              ""Instances"": [{""Name"": ""Kiosk"", ""History"": 1, ""Levels"": [""L2""], ""Transform"": {""X"": [0, 1, 0], ""Y"": [-1, 0, 0], ""Origin"": [5, 0, 12]}},
                {""Name"": ""Tree"", ""History"": 1, ""Layer"": ""Trees"", ""Transform"": {""Origin"": [20, 20, 0]}}]},
            {""Bodies"": [" + Box("Cell", "") + "]}]}";

        // A face of two points (unsupported data) that leaves its body with no face (a lost object).
        private const string Shard = @"{""Name"": ""Shard"", ""Vertices"": [[0, 0, 0], [0, 0, 5]], ""Faces"": [[0, 1]]}";

        // Three faces meeting at one edge.
        private const string Fin = @"{""Name"": ""Fin"", ""Vertices"": [[0, 0, 0], [1, 0, 0], [0, 1, 0], [0, -1, 0], [0, 0, 1]], ""Faces"": [[0, 1, 2], [0, 1, 3], [0, 1, 4]]}";

        private static string TempFile(string name, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "axm-" + Guid.NewGuid().ToString("N") + "-" + name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ImportThroughTheHostCreatesLevelsMassesTheImportAndItsEdges()
        {
            string model = TempFile("site.axm", Site), saved = TempFile("site.json", "");
            string output = HostRunner.Run("new\nimport " + model + "\nsave " + saved + "\nimport nothere.axm");

            Assert.Contains("started AXM Importer: Succeeded", output);
            var elements = ((JArray)JObject.Parse(File.ReadAllText(saved))["Elements"]).Cast<JObject>().ToList();
            Func<string, JObject[]> of = c => elements.Where(e => (string)e["Class"] == c).ToArray();
            Func<JObject, string, double> number = (e, p) => (double)e["Properties"][p];

            var levels = of("Level");
            Assert.Equal(new[] { "L1:0", "L2:12" }, levels.Select(l => l["Name"] + ":" + number(l, "Elevation")));
            // The block and the kiosk become mass instances on their levels; the kiosk is turned and moved.
            var masses = of("FamilyInstance");
            Assert.Equal(2, masses.Length);
            Assert.Equal(new[] { 6.0, 6.0 }, of("FamilySymbol").Select(s => number(s, "Faces")));
            Assert.Equal(new[] { 0.0, 0.0, 0.0, 0.0 }, new[] { "X", "Y", "Z", "Rotation" }.Select(p => number(masses[0], p)));
            Assert.Equal(new[] { 5.0, 0.0, 12.0, Math.Round(Math.PI / 2, 9) }, new[] { "X", "Y", "Z", "Rotation" }.Select(p => Math.Round(number(masses[1], p), 9)));
            Func<JObject, string> level = l => (string)l["Id"];
            Assert.Equal(new[] { masses[0]["Id"] + ">" + level(levels[0]), masses[0]["Id"] + ">" + level(levels[1]), masses[1]["Id"] + ">" + level(levels[1]) },
                of("MassLevelData").Select(d => d["Properties"]["Mass"] + ">" + d["Properties"]["Level"]));
            // The rest is imported: the slab on the default layer, the tree's cell on the tree's layer.
            var import = of("ImportInstance").Single();
            Assert.Contains("imported " + model + " as element " + import["Id"], output);
            Assert.Equal("Default,Trees", (string)import["Properties"]["Layers"]);
            Assert.Equal(7.0, number(import, "Faces"));
            // Its edges are rebuilt a layer, the cell's where the tree stands; the exchange files are gone.
            Assert.Equal(new[] { "Default:4", "Trees:12" }, of("DirectShape").Select(s => s["Name"] + ":" + number(s, "Curves")));
            Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "HostImport", Path.GetFileNameWithoutExtension(model))));

            Assert.Contains("[AXMImporter] Failed to load axm file : nothere.axm", output);
            Assert.Contains("import failed: nothere.axm", output);
        }

        [Fact]
        public void ImportingAFileAgainMakesItsMassesAgain()
        {
            string model = TempFile("site.axm", Site), saved = TempFile("site.json", "");
            HostRunner.Run("new\nimport " + model + "\nimport " + model + "\nsave " + saved);
            var symbols = ((JArray)JObject.Parse(File.ReadAllText(saved))["Elements"]).Where(e => (string)e["Class"] == "FamilySymbol");
            Assert.Equal(new[] { 6.0, 6.0, 6.0, 6.0 }, symbols.Select(s => (double)s["Properties"]["Faces"]));
        }

        [Fact]
        public void ImportWarningsAreFilteredForTheImportOnly()
        {
            string broken = TempFile("broken.axm", @"{""Histories"": [{""Bodies"": [" + Box("Box", "") + "," + Shard + "]}]}");
            string fin = TempFile("fin.axm", @"{""Histories"": [{""Bodies"": [" + Box("Box", "") + "," + Shard + "," + Fin + "]}]}");
            string output = HostRunner.Run("new\nimport " + broken + "\nimport " + fin);

            string[] lines = output.Split('\n').Select(l => l.Trim()).ToArray();
            int second = Array.FindIndex(lines, l => l == "import failed: " + fin || l.StartsWith("imported " + fin));
            // The two import warnings of the first import give way to one generic warning.
            Assert.Equal(new[] { "[warning] Some objects could not be imported and were lost." }, lines.Take(second).Where(l => l.StartsWith("[warning]")));
            // The second, with a non-manifold body logged for the customer, shows none; the handler was detached in between.
            Assert.Matches(@"\[AXMImporter\] Edge \d+ is refered by 3 coedges\.", output);
            Assert.DoesNotContain(lines.Skip(second), l => l.StartsWith("[warning]"));
            Assert.DoesNotContain("Failure handler is not unregistered somewhere.", output);
        }

        [Fact]
        public void MassPathConvertsOneLevelledObjectACallThenStops()
        {
            string model = TempFile("masses.axm", Site);
            IAXMImporterServer server = new AXMServer();
            var data = new AXMImporterServiceData(Document.New("Mass"), model, new AXMImportOptions { CreateMassfloors = true });
            string output = Path.Combine(ExternalFileUtils.GetFileBasedTempFolder(Path.GetFileNameWithoutExtension(model)), Path.ChangeExtension(Path.GetFileName(model), ".atfx"));

            // First the block (a body of the model), then the kiosk's cell (its group's history), then nothing.
            Assert.True(server.ImportAXM(data));
            Assert.Equal(new[] { 6 }, XDocument.Load(output).Root.Elements("Body").Select(b => b.Elements("Face").Count()));
            File.Delete(output);
            Assert.True(server.ImportAXM(data));
            Assert.Equal(new[] { 6 }, XDocument.Load(output).Root.Elements("Body").Select(b => b.Elements("Face").Count()));
            Assert.Equal(new[] { 0.0, 0.0, 0.0 }, XDocument.Load(output).Root.Descendants("Point").First().Attributes().Select(a => (double)a));
            File.Delete(output);
            Assert.False(server.ImportAXM(data));
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void StartupThrowsWithoutTheImporterService()
        {
            var application = new ControlledApplication();
            Assert.Equal(ExternalDBApplicationResult.Succeeded, new AXMImporterApp().OnStartup(application));
            Assert.Throws<Autodesk.Revit.Exceptions.InvalidOperationException>(() => application.RaiseApplicationInitialized());
        }
    }
}
