// Part 021: the translation server, started by the host stand-in through its manifest and run by the host's
// translation service (typed `translate FILE`), translating with part 007.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class ATFTranslationServerTests
    {
        // A wall, a floor of a category that the 3D view hides, and the view.
        private const string Model = "{\"Title\": \"Tower\", \"Elements\": ["
            + "{\"Id\": 1, \"Class\": \"Wall\", \"Name\": \"W1\", \"Properties\": {\"Category\": -2000011}},"
            + "{\"Id\": 2, \"Class\": \"Floor\", \"Name\": \"F1\", \"Properties\": {\"Category\": -2000032}},"
            + "{\"Id\": 3, \"Class\": \"View3D\", \"Name\": \"{3D}\", \"Properties\": {\"HiddenCategories\": \"-2000032\"}}]}";

        /// <summary>
        /// Each call makes a GUID-named folder under the temp path, so runs never share files, and
        /// writes the model there as tower.json for the host's open command to load; the folder is
        /// not deleted afterwards.
        /// </summary>
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "atf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "tower.json"), Model);
            return folder;
        }

        [Fact]
        public void TheActiveServerTranslatesTheOpenDocumentToTwoTypes()
        {
            string folder = NewFolder();
            // The host reads one command per line: the model is opened first because translate
            // acts on the open document, and the output type comes from the extension of the path
            // given.
            string output = HostRunner.Run($"open {folder}/tower.json\ntranslate {folder}/tower.atfx\ntranslate {folder}/tower.stl");
            Assert.Contains("started ATF translation server: Succeeded", output);
            Assert.Contains("active server of ATFTranslationService: 252f643e-9927-4c06-a704-4a8b3587b979", output);
            Assert.Contains($"translated {folder}/tower.atfx: True", output);
            Assert.Contains($"translated {folder}/tower.stl: True", output);
            // Both outputs hold only W1: F1's category is listed in the 3D view's
            // HiddenCategories, so it is left out, and the view itself is not an element of the
            // output; Format is the file's extension in capitals, e.g. "stl" gives "STL".
            foreach (string type in new[] { "atfx", "stl" })
            {
                var file = JObject.Parse(File.ReadAllText(Path.Combine(folder, "tower." + type)));
                Assert.Equal(type.ToUpperInvariant(), (string)file["Format"]);
                Assert.Equal(new[] { "W1" }, file["Elements"].Select(e => (string)e["Name"]));
            }
        }

        [Fact]
        public void AMissingFolderAnUnknownTypeOrNoViewGiveFalse()
        {
            string folder = NewFolder();
            // Three failures: the first path's folder does not exist, the second has an extension
            // no translator takes, and the third runs after new, whose document has no view to
            // translate.
            string output = HostRunner.Run($"open {folder}/tower.json\ntranslate {folder}/nowhere/tower.sat\ntranslate {folder}/tower.txt\n"
                + $"new\ntranslate {folder}/empty.sat");
            Assert.Contains($"translated {folder}/nowhere/tower.sat: False", output);
            Assert.Contains($"translated {folder}/tower.txt: False", output);
            Assert.Contains($"translated {folder}/empty.sat: False", output);
            // A failed translation writes no file, so only the model written by NewFolder is left.
            Assert.Equal(new[] { "tower.json" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }
    }
}
