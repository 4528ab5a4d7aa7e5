// One short example a library part, by name: mono bin/Examples.exe NAME
using System;
using System.Collections.Generic;

namespace Examples
{
    public static class Program
    {
        /// <summary>
        /// Each key is the name given on the command line, and the keys also form the usage line. A
        /// new example therefore needs only an entry here.
        /// </summary>
        private static readonly Dictionary<string, Action> examples = new Dictionary<string, Action>
        {
            { "vectors", VectorsExample.Run },
            { "geometry-json", GeometryJsonExample.Run },
            { "space-analysis", SpaceAnalysisExample.Run },
            { "geometry-kernel", GeometryKernelExample.Run },
            { "alignments", AlignmentsExample.Run },
            { "content-mapper", ContentMapperExample.Run },
            { "steel-ranges", SteelRangesExample.Run },
            { "steel-model", SteelModelExample.Run },
            { "steel-profiles", SteelProfilesExample.Run },
        };

        public static int Main(string[] args)
        {
            // Names are matched case-sensitively because the dictionary uses the default string
            // comparer. A missing or unknown name prints the choices and exits with 1.
            if (args.Length == 0 || !examples.ContainsKey(args[0]))
            {
                Console.WriteLine("usage: Examples.exe " + string.Join("|", examples.Keys));
                return 1;
            }
            examples[args[0]]();
            // Exit code 0 is returned only after the example returns. An exception thrown by the
            // example is not caught here.
            return 0;
        }
    }
}
