using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace ATFRevitWCFInterface
{
    public static class Utilities
    {
        /// <summary>
        /// The LCID of a language given by number (1031) or name (de-DE), when the engine's folder holds that
        /// language's folder; else null.
        /// </summary>
        public static int? FindLanguage( string rcePath, string language )
        {
            CultureInfo culture;
            try
            {
                culture = int.TryParse( language, out var lcid ) ? new CultureInfo( lcid ) : new CultureInfo( language );
            }
            catch ( ArgumentException )
            {
                return null;
            }
            if ( string.IsNullOrEmpty( culture.Name ) || !Directory.Exists( Path.Combine( rcePath, culture.Name ) ) )
                return null;
            return culture.LCID;
        }

        /// <summary>
        /// The id of a running process given as text; null when it is not a number or no such process runs.
        /// </summary>
        public static int? FindProcess( string pid )
        {
            if ( !int.TryParse( pid, out var id ) || FindProcess( id ) == null )
                return null;
            return id;
        }

        /// <summary>
        /// The running process of this id, or null.
        /// </summary>
        public static Process FindProcess( int pid )
        {
            try
            {
                var process = Process.GetProcessById( pid );
                return process.HasExited ? null : process;
            }
            catch ( ArgumentException )
            {
                return null;
            }
            catch ( InvalidOperationException )
            {
                return null;
            }
        }
    }
}
