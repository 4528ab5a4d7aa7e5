/*
 * Holds string constants for version and legal file metadata, which the compiler copies into any
 * code that reads them.
 */
using System;
using System.Windows.Forms;

namespace REX.Common
{
    class REXFileProperties
    {
        public const string Major = @"2022";
        public const string Minor = @"0";
        public const string Patch = @"1";
        public const string Compilation = @"4743";
        /// <summary>
        /// Repeats the four part values as literals, so editing any part needs a matching edit
        /// here.
        /// </summary>
        public const string Version = @"2022" + "." + @"0" + "." + @"1" + "." + @"4743";
        public const string Company = @"Autodesk, Inc.";
        public const string Copyright = @"© 2020 Autodesk, Inc. All rights reserved.";
        public const string Trademark = @"Autodesk, Inc.";
    }
}
