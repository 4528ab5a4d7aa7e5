/*
 * Holds version and branding strings as compile-time constants.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RevitAddins
{
    internal class Properties
    {
        public const string Major = "2022";
        public const string Minor = "0";
        public const string Patch = "1";
        public const string Compilation = "4743";
        /// <summary>
        /// Literal text equal to Major, Minor, Patch and Compilation joined by dots, so editing one
        /// part does not update it; AssemblyVersion keeps only the major number.
        /// </summary>
        public const string Version = "2022.0.1.4743";
        public const string AssemblyVersion = "2022.0.0.0";
        public const string Company = "Example Corp.";
        public const string Copyright = "Copyright © 2021 Example Corp. All rights reserved.";
        public const string Trademark = "Example Corp.";
    }
}
