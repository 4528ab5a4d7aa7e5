// Runs the host stand-in program (bin/Host.exe) as its users do: typed commands in, printed lines out.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    static class HostRunner
    {
        /// <summary>
        /// The test binaries folder, where Host.exe and the modeler folder sit; every host run uses
        /// it as its working directory.
        /// </summary>
        public static string BinFolder => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Settings become environment variables of the host process only. The return value is all
        /// of standard output followed by all of standard error, not interleaved in time.
        /// </summary>
        public static string Run(string commands, IDictionary<string, string> settings = null)
        {
            var info = new ProcessStartInfo("mono", "Host.exe")
            {
                WorkingDirectory = BinFolder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (var setting in settings ?? new Dictionary<string, string>()) info.EnvironmentVariables[setting.Key] = setting.Value;
            using (var process = Process.Start(info))
            {
                // Both pipes start draining before any input is written, so a host that fills one
                // pipe cannot stall.
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                // Carriage returns are stripped so commands arrive as plain newline-separated
                // lines. The appended quit and the closed input let the host finish on its own.
                process.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
                process.StandardInput.Close();
                // If the host is still running after 60 seconds it is killed, and the exception
                // message carries the standard output read up to then.
                if (!process.WaitForExit(60000)) { process.Kill(); throw new TimeoutException(output.Result); }
                return output.Result + errors.Result;
            }
        }
    }
}
