// Stand-in for the external player program (and the external client): it connects to the add-in's websocket
// server on the port it is given (--port=N), announces its process id, sends the requests it reads, one JSON
// object a line, each after the reply to the one before, and prints every message it gets ("[player] ...").
// The requests come from the file named by the setting PLAYER_REQUESTS; "-" reads them from standard input;
// without it it sends none and only prints what it gets.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Player
{
    public static class Program
    {
        private static readonly SemaphoreSlim replies = new SemaphoreSlim(0);

        public static int Main(string[] args)
        {
            string Argument(string name) =>
                args.Where(a => a.StartsWith("--" + name + "=")).Select(a => a.Substring(name.Length + 3).Trim('"')).FirstOrDefault();
            Console.WriteLine("[player] started " + string.Join(" ", args));
            if (!int.TryParse(Argument("port"), out int port))
            {
                Console.WriteLine("[player] no --port given");
                return 2;
            }
            string requests = Environment.GetEnvironmentVariable("PLAYER_REQUESTS");
            try
            {
                Run(port, requests).Wait();
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("[player] " + (e.GetBaseException().Message));
                return 1;
            }
        }

        private static async Task Run(int port, string requests)
        {
            using (var socket = new ClientWebSocket())
            {
                socket.Options.AddSubProtocol("text");
                await socket.ConnectAsync(new Uri("ws://127.0.0.1:" + port + "/"), CancellationToken.None);
                Task receiving = Receive(socket);
                await Send(socket, "{\"pid\": \"" + Process.GetCurrentProcess().Id + "\"}");
                TextReader reader = requests == null ? null : requests == "-" ? Console.In : new StreamReader(requests);
                string line;
                while (reader != null && (line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    await Send(socket, line.Trim());
                    if (!await replies.WaitAsync(TimeSpan.FromSeconds(60))) Console.WriteLine("[player] no reply to " + line.Trim());
                }
                await receiving;
            }
        }

        private static Task Send(WebSocket socket, string text)
        {
            return socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
        }

        /// <summary>Prints each message until the server closes; a message with a "result" is a reply to a request.</summary>
        private static async Task Receive(WebSocket socket)
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult part = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (part.MessageType == WebSocketMessageType.Close) break;
                message.Write(buffer, 0, part.Count);
                if (!part.EndOfMessage) continue;
                string text = Encoding.UTF8.GetString(message.ToArray());
                message.SetLength(0);
                Console.WriteLine("[player] " + text);
                if (text.Contains("\"result\"")) replies.Release();
            }
            Console.WriteLine("[player] closed");
        }
    }
}
