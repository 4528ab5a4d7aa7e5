using System.IO;
using Newtonsoft.Json;

namespace GenerativeDesign.Dynamo.PackAndGo.Studies
{
    /// <summary>
    /// What is known about a study beside its graph: its description and whether it passed validation.
    /// </summary>
    public class StudyInfo
    {
        public string Description { get; set; }

        public bool Validated { get; set; }

        /// <summary>Reads the info file; a study without one gets an empty info.</summary>
        public static StudyInfo Load(string path)
        {
            return File.Exists(path) ? JsonConvert.DeserializeObject<StudyInfo>(File.ReadAllText(path)) : new StudyInfo();
        }

        public void Save(string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
