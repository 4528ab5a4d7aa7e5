// Part 033: the player server's request validation, talked to over its websocket as the player program does.
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    // Run alone, after the others: with the whole suite's threads busy, the server's handshake could wait past the
    // socket library's time-out.
    [CollectionDefinition("player server", DisableParallelization = true)]
    public class PlayerServerCollection { }

    /// <summary>
    /// Each fact starts its own server and talks to it over a websocket. Requests are JSON objects
    /// with id, path and action.
    /// </summary>
    [Collection("player server")]
    public class PlayerCoreTests
    {
        /// <summary>
        /// The four refused cases are an unknown action, a path not ending in .dyn, the executenode
        /// action, and a missing path.
        /// </summary>
        [Theory]
        [InlineData("{\"id\": \"1\", \"path\": \"a.dyn\", \"action\": \"dance\"}")]
        [InlineData("{\"id\": \"1\", \"path\": \"a.txt\", \"action\": \"play\"}")]
        [InlineData("{\"id\": \"1\", \"path\": \"a.dyn\", \"action\": \"executenode\"}")]
        [InlineData("{\"id\": \"1\", \"action\": \"play\"}")]
        public void InvalidRequestsAreNeitherQueuedNorAnswered(string request)
        {
            var server = new PlayerServer(new PlayerAppProcess());
            server.HostClient = new PlayerHost(server);
            server.Start();
            using (var client = Connect(server.Port))
            {
                Send(client, request);
                // The base host refuses whatever reaches it, so this answer shows that the request before it was
                // read and dropped without one.
                Send(client, "{\"id\": \"2\", \"path\": \"b.dyn\", \"action\": \"play\"}");
                // The answer is compact JSON echoing the id and path, with the result busy.
                Assert.Equal("{\"id\":\"2\",\"path\":\"b.dyn\",\"result\":\"busy\"}", Receive(client));
                // Neither request left an item in the host's queue.
                Assert.False(server.HostClient.HasAnyPlayerItems());
            }
        }

        [Fact]
        public void ARequestWhileAnItemIsQueuedIsAnsweredBusy()
        {
            var server = new PlayerServer(new PlayerAppProcess());
            server.HostClient = new PlayerHost(server);
            server.Start();
            // With an item already waiting to run, any further request is answered busy. The
            // waiting item stays queued.
            server.HostClient.AddPlayerItem(new PlayerItemDescriptor { Id = "1", Status = PlayerItemDescriptor.ProcessingStatus.WaitForRun });
            using (var client = Connect(server.Port))
            {
                Send(client, "{\"id\": \"2\", \"path\": \"b.dyn\", \"action\": \"nodeinfo\"}");
                Assert.Equal("{\"id\":\"2\",\"path\":\"b.dyn\",\"result\":\"busy\"}", Receive(client));
                Assert.True(server.HostClient.HasPlayerItemsWaiting());
            }
        }

        [Fact]
        public void AWebPagesHandshakeIsRefused()
        {
            var server = new PlayerServer(new PlayerAppProcess());
            server.HostClient = new PlayerHost(server);
            server.Start();
            // A handshake carrying a web page's Origin fails, and the failure surfaces from Wait
            // as an AggregateException.
            Assert.Throws<AggregateException>(() => Connect(server.Port, "http://example.com"));
        }

        private static ClientWebSocket Connect(int port, string origin = null)
        {
            var client = new ClientWebSocket();
            client.Options.AddSubProtocol("text");
            if (origin != null) client.Options.SetRequestHeader("Origin", origin);
            // Wait's boolean result is ignored here. A failed connect still throws out of Wait,
            // which the handshake fact relies on.
            client.ConnectAsync(new Uri("ws://127.0.0.1:" + port + "/"), CancellationToken.None).Wait(10000);
            return client;
        }

        private static void Send(ClientWebSocket client, string text)
        {
            // Each request goes as a single text message with its end-of-message flag set.
            client.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None).Wait(10000);
        }

        private static string Receive(ClientWebSocket client)
        {
            // Only one receive is made into a 4096-byte buffer, so only that much of the answer is
            // read.
            var buffer = new byte[4096];
            var read = client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
            // If nothing arrives within 10 seconds, the fact fails with "no answer".
            Assert.True(read.Wait(10000), "no answer");
            return Encoding.UTF8.GetString(buffer, 0, read.Result.Count);
        }
    }
}
