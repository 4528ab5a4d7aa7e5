using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace AXMImporterWrapper
{
    /// <summary>
    /// What the visitors of one import share: the target document, its application, the mass family
    /// template and the levels created.
    /// </summary>
    public class RevitHelper
    {
        private const string MassTemplateName = "Mass.rft";

        public Document Doc { get; private set; }
        public Application App { get; private set; }
        public string FamilyTemplatePath { get; private set; }
        public LevelGenerator LevelGenerator { get; private set; }

        public RevitHelper(Document doc)
        {
            Doc = doc;
            App = doc.Application;
            FamilyTemplatePath = Path.Combine(App.FamilyTemplatePath, MassTemplateName);
            LevelGenerator = new LevelGenerator();
        }
    }

    /// <summary>
    /// The levels of the document by the id of the modeller's level they were made for.
    /// </summary>
    public class LevelGenerator
    {
        public Dictionary<ulong, ElementId> DictCreatedLevels { get; private set; }

        public LevelGenerator()
        {
            DictCreatedLevels = new Dictionary<ulong, ElementId>();
        }
    }
}
