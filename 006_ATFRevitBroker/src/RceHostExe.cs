/*
 * Makes sure an ATFRevitRCEHost.exe from this program's folder is running. StartHost reuses a live
 * host from that folder, or else launches a new, hidden one with redirected output. It then blocks
 * until the new host prints READY. or exits. Both paths check the executable's signature first.
 * The static flag set by the output handler on a reader thread is what ends the wait.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ATFRevitWCFInterface;

namespace ATFRevitBroker
{
    internal sealed class RceHostExe
        : Process
    {
        private static bool m_bProcessInitialized;

        /// <summary>
        /// Used when a running host is reused; this instance is not tied to any process of its own.
        /// </summary>
        private RceHostExe()
        {
        }

        private RceHostExe( string exe, string rcePath, int hostPID, int lcid, long totalSeconds )
        {
            // Quoting rcePath keeps a path with spaces as one argument. For rcePath a b, PID 12,
            // lcid 34 and 600 seconds, the line is "a b" 12 34 600.
            string args = $"\"{rcePath}\" {hostPID} {lcid} {totalSeconds}";
            StartInfo = new ProcessStartInfo( exe, args )
            {
                UseShellExecute = false,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };
        }

        private static RceHostExe Instance { get; set; }

        private static bool InstanceHasExited
        {
            get
            {
                try
                {
                    // HasExited throws when no process is attached, as on the instance made for a
                    // reused host. Any exception counts as exited, so the wait loop stops.
                    return Instance.HasExited;
                }
                catch
                {
                    return true;
                }
            }
        }

        internal static void StartHost( string rcePath, int hostPID, int lcid, long totalSeconds )
        {
            var runningInstance = ConnectToRunningHost();
            if ( runningInstance == null )
            {
                var exe = FindExe();
                SignatureValidator.Check( exe );

                Instance = new RceHostExe( exe, rcePath, hostPID, lcid, totalSeconds );
                // The flag is cleared before the host starts, so the wait ends only when this host
                // prints its ready line or exits.
                m_bProcessInitialized = false;
                Instance.Start();

                // The handlers are attached before the asynchronous reads begin, so no line is
                // missed.
                Instance.OutputDataReceived += OnConsoleOutput;
                Instance.ErrorDataReceived += OnErrorOutput;
                Instance.BeginOutputReadLine();
                Instance.BeginErrorReadLine();
                WaitInitializationDone();
            }
            else
            {
                SignatureValidator.Check( runningInstance );
                Instance = new RceHostExe();
            }
        }

        private static void WaitInitializationDone()
        {
            while ( !m_bProcessInitialized )
            {
                if ( InstanceHasExited )
                    break;
                // Waiting 200 ms turns the loop into a poll that rechecks the ready flag and
                // returns early if the host ends.
                Instance.WaitForExit( milliseconds: 200 );
            }
        }

        private static void OnConsoleOutput( object sender, DataReceivedEventArgs e )
        {
            var str = e.Data;
            switch ( str )
            {
                // Null data marks the end of the stream and is ignored.
                case null:
                    return;

                // Only this exact line marks the host as ready; it is echoed without the prefix.
                case "READY.":
                    m_bProcessInitialized = true;
                    Console.WriteLine( str );
                    break;

                default:
                    Console.WriteLine( "RCEHost> " + str );
                    break;
            }
        }

        private static void OnErrorOutput( object sender, DataReceivedEventArgs e )
        {
            var str = e.Data;
            if ( str == null )
                return;
            using ( TextColor.Red )
                Console.Error.WriteLine( "RCEHost> " + str );
        }

        private static Process ConnectToRunningHost()
        {
            var exe = Path.GetFileNameWithoutExtension( FindExe() );
            var runningProcesses = GetProcessesByName( exe );
            var program = GetCurrentProcess().MainModule.FileName;
            var dirname = Path.GetDirectoryName( program );
            foreach ( var process in runningProcesses.Where( predicate: p => !p.HasExited ) )
            {
                var filename = process.MainModule.FileName;
                var path = Path.GetDirectoryName( filename );
                // A host counts as a match only when its executable's folder equals the broker's
                // folder, compared ignoring case.
                if ( string.Equals( path, dirname, comparisonType: StringComparison.OrdinalIgnoreCase ) )
                    return process;
            }
            return null;
        }

        private static string FindExe()
        {
            var thisexecutable = Assembly.GetExecutingAssembly();
            var dir = Path.GetDirectoryName( thisexecutable.Location );
            // Existence is not checked here. When a new host is started from a missing file,
            // SignatureValidator.Check throws FileNotFoundException.
            var exe = Path.Combine( dir, "ATFRevitRCEHost.exe" );
            return exe;
        }
    }
}
