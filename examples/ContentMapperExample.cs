// Part 024: the content mapper's dialog, run as the extension framework runs the module: three sections to map
// onto the database examples/content-mapper/sections.txt (run from the repository's folder; a window opens).
using System;
using System.Collections.Generic;
using Autodesk.REX.Framework;
using REX.ContentGenerator.Families;
using REX.DContentMapperLT.Main;

namespace Examples
{
    static class ContentMapperExample
    {
        public static void Run()
        {
            var module = new Extension(new REXSystem());
            module.Factory.Manager.SetDatabases(ECategoryType.Section, new List<string> { "examples/content-mapper/sections.txt" });
            List<MapElement> mappings = module.Data.GetMapElemList(ECategoryType.Section);
            foreach (string source in new[] { "HEA100", "IPE200", "IPE300" })
                mappings.Add(new MapElement(source));
            module.Run();
            foreach (MapElement mapping in mappings)
                Console.WriteLine("{0} -> {1}", mapping.GetSourceName(), mapping.GetDestName());
        }
    }
}
