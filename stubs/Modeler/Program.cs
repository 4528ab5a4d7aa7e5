// Stand-in for the external modeller program that part 012 launches.
// Setup: `mono bin/modeler/FormIt.exe --install` points the registry key that the add-in reads (the modeller's
// install path) at this program's folder; under Mono the registry is Mono's own store (MONO_REGISTRY_PATH).
// Started as the add-in starts it ("[-a LANGUAGE] -v [FILE]"), it serves a websocket on a free port of this machine,
// writes the port to FormIt_<process id>.port in the temp folder, prints each message it receives ("[modeler] ..."),
// and once a client is connected sends it the messages of the file that the setting MODELER_MESSAGES names, one JSON
// object a line. It ends when the link closes, or after a minute with no client.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using vtortola.WebSockets;

[assembly: AssemblyFileVersion("22.0.0.0")]

namespace Modeler
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Started by a Windows path ("FOLDER\FormIt.exe"), Mono looks for the libraries beside it in the folder above.
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location.Replace('\\', '/'));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string library = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(library) ? Assembly.LoadFrom(library) : null;
            };
            if (args.Contains("--install"))
            {
                Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Autodesk\\FormIt 360", "InstallPath", folder);
                Console.WriteLine("[modeler] installed in " + folder);
                return 0;
            }
            Console.WriteLine("[modeler] started " + string.Join(" ", args));
            try
            {
                Serve().Wait();
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("[modeler] " + e.GetBaseException().Message);
                return 1;
            }
        }

        private static async Task Serve()
        {
            var options = new WebSocketListenerOptions();
            options.Standards.Add(new vtortola.WebSockets.Rfc6455.WebSocketFactoryRfc6455());
            var server = new WebSocketListener(new IPEndPoint(IPAddress.Loopback, 0), options);
            await server.StartAsync();
            int port = ((IPEndPoint)server.LocalEndpoints.First()).Port;
            string portFile = Path.Combine(Path.GetTempPath(), "FormIt_" + Process.GetCurrentProcess().Id + ".port");
            File.WriteAllText(portFile + ".part", port.ToString());
            File.Move(portFile + ".part", portFile);
            using (var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(1)))
            using (WebSocket client = await server.AcceptWebSocketAsync(timeout.Token))
            {
                Console.WriteLine("[modeler] connected");
                string messages = Environment.GetEnvironmentVariable("MODELER_MESSAGES");
                foreach (string line in messages == null ? new string[0] : File.ReadAllLines(messages))
                {
                    if (line.Trim().Length > 0) await client.WriteStringAsync(line.Trim(), CancellationToken.None);
                }
                string message;
                while (client.IsConnected && (message = await client.ReadStringAsync(CancellationToken.None)) != null)
                {
                    Console.WriteLine("[modeler] " + message);
                }
            }
            Console.WriteLine("[modeler] closed");
            await server.StopAsync();
        }
    }
}
