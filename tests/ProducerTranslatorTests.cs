// Part 007: the producer translator and its arguments, on a document of the host API stand-in.
using System;
using System.IO;
using System.Linq;
using ATFRevitProducerTranslator;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class ProducerTranslatorTests
    {
        // A wall, a floor of a category that the 3D view (4) hides, a plain view (3) and the 3D view.
        private const string Model = "{\"Title\": \"Tower\", \"Elements\": ["
            + "{\"Id\": 1, \"Class\": \"Wall\", \"Name\": \"W1\", \"Properties\": {\"Category\": -2000011}},"
            + "{\"Id\": 2, \"Class\": \"Floor\", \"Name\": \"F1\", \"Properties\": {\"Category\": -2000032}},"
            + "{\"Id\": 3, \"Class\": \"View\", \"Name\": \"Plan\"},"
            + "{\"Id\": 4, \"Class\": \"View3D\", \"Name\": \"{3D}\", \"Properties\": {\"HiddenCategories\": \"-2000032\"}}]}";

        /// <summary>
        /// Element 4 is the model's 3D view. Its HiddenCategories value is the floor's Category
        /// value.
        /// </summary>
        private static readonly ElementId View3D = new ElementId(4);

        /// <summary>
        /// The 32-digit GUID in each name keeps tests running side by side, and repeated runs, from
        /// sharing a file.
        /// </summary>
        private static string TempFile(string name) { return Path.Combine(Path.GetTempPath(), "atfp-" + Guid.NewGuid().ToString("N") + "-" + name); }

        /// <summary>
        /// Each call writes a new copy of the model and opens it, so every test translates a
        /// document of its own.
        /// </summary>
        private static Document OpenModel()
        {
            string path = TempFile("tower.json");
            File.WriteAllText(path, Model);
            return Document.Open(path);
        }

        [Fact]
        public void TranslatesWhatTheViewShowsAndNothingAfterwards()
        {
            var document = OpenModel();
            string first = TempFile("tower.sat"), second = TempFile("tower.smb");
            var translator = new ATFPTranslator(document.Application);
            // Exporting through the 3D view leaves out F1, whose category the view hides, so only
            // W1 reaches the SAT file.
            Assert.True(translator.Translate(new ATFPTranslationArguments(document, first, View3D)));
            var file = JObject.Parse(File.ReadAllText(first));
            Assert.Equal("SAT", (string)file["Format"]);
            Assert.Equal(new[] { "W1" }, file["Elements"].Select(e => (string)e["Name"]));

            // The first translator, not disposed, hooks the same application: it leaves the second translation alone.
            File.Delete(first);
            // View 3 hides no category, so both elements reach the .smb file, W1 and then F1, in
            // model order.
            Assert.True(new ATFPTranslator(document.Application).Translate(new ATFPTranslationArguments(document, second, new ElementId(3))));
            Assert.False(File.Exists(first));
            Assert.Equal(new[] { "W1", "F1" }, JObject.Parse(File.ReadAllText(second))["Elements"].Select(e => (string)e["Name"]));
        }

        [Fact]
        public void TheViewIdConstructorRefusesStlObjUnknownTypesAndInvalidViews()
        {
            var document = OpenModel();
            // With the view-id constructor, the target type comes from the file extension. The
            // test expects .stl, .obj and an unknown extension each to be refused with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new ATFPTranslationArguments(document, "tower.stl", View3D));
            Assert.Throws<InvalidOperationException>(() => new ATFPTranslationArguments(document, "tower.obj", View3D));
            Assert.Throws<InvalidOperationException>(() => new ATFPTranslationArguments(document, "tower.txt", View3D));
            // The .sat extension is accepted here, so the invalid view id alone is what raises
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new ATFPTranslationArguments(document, "tower.sat", ElementId.InvalidElementId));
            // The options constructor, given the same view through ViewId, accepts .stl and
            // reports STL as the output target type.
            Assert.Equal(TargetType.STL, new ATFPTranslationArguments(document, "tower.stl", new ATFBaseExportOptions { ViewId = View3D }).OutputTargetType);
        }
    }
}
