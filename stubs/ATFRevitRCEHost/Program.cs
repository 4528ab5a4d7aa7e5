// Stand-in for the host's headless engine: `ATFRevitRCEHost.exe "rcePath" callerPid lcid timeoutSeconds`.
// Serves IRceConnector at WcfCommon.Url, prints READY. once it listens, and ends on Shutdown or when the caller ends.
using System;
using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;
using ATFRevitWCFInterface;

namespace ATFRevitRCEHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            int callerPid = args.Length > 1 ? int.Parse(args[1]) : 0;
            int lcid = args.Length > 2 ? int.Parse(args[2]) : 0;
            long seconds = args.Length > 3 ? long.Parse(args[3]) : 0;
            if (lcid != 0) CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(lcid);
            Process caller = callerPid != 0 ? Utilities.FindProcess(callerPid) : null;

            var connector = new RceConnector(seconds > 0 ? TimeSpan.FromSeconds(seconds) : TimeSpan.FromMinutes(10));
            var host = new ServiceHost(connector);
            host.AddServiceEndpoint(typeof(IRceConnector), new ServiceBinding(), WcfCommon.Url);
            host.Open();
            Console.WriteLine("READY.");
            Console.Out.Flush();

            while (!connector.ShutdownRequested.WaitOne(500))
                if (callerPid != 0 && (caller == null || caller.HasExited))
                    break;
            // Let the Shutdown call's reply go out before the service closes.
            System.Threading.Thread.Sleep(200);
            host.Abort();
            return 0;
        }
    }
}
