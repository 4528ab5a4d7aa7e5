/*
 * Holds one static dictionary shared assembly-wide, independent of any Globals instance.
 */
using System.Collections.Generic;

namespace f
{
    internal class Globals
    {
        public Globals()
        {
        }

        /// <summary>
        /// Each key maps to a string pair; Add throws on duplicate keys.
        /// </summary>
        public static Dictionary<string, KeyValuePair<string, string>> userSuppliedMat = new Dictionary<string, KeyValuePair<string, string>>();


    }
}
