/*
 * Runs a loopback WebSocket server that receives JSON messages from a player program and turns
 * them into work items for a host. Start binds a listener to a free local port, records that port
 * on the app process, and launches a background loop that accepts one connection at a time and
 * reads its messages until the connection ends. Each message is first tried as a startup
 * notification carrying a process id; otherwise it is parsed as a clean, play, edit, node-info,
 * node-execution or save request and, if the host has no items and accepts it, handed to
 * HostClient. Rejections and RespondToClient output go back over the single current connection
 * held in _client. A static list lets callers find a stored server by the owner that started it.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json;

using vtortola.WebSockets;
using vtortola.WebSockets.Rfc6455;

public class PlayerServer
{
    // List of players started by any app
    private static List<PlayerServer> _allPlayerServers = new List<PlayerServer>();

    public enum Owner
    {
        None,
        GDRevit,
        GDExtension,
        Revit,
        Core
    }

    public PlayerAppProcess AppProcess { get; set; }
    public PlayerHost HostClient { get; set; }

    public bool IsRunning { get; private set; }
    public Owner StartedBy { get; set; }

    /// <summary>
    /// Contains uses reference equality here, because PlayerServer does not override Equals, so the
    /// same instance is never listed twice.
    /// </summary>
    public static void Store(PlayerServer newServer)
    {
        if (!_allPlayerServers.Contains(newServer)) _allPlayerServers.Add(newServer);
    }

    public static void Dismiss(PlayerServer existingServer)
    {
        _allPlayerServers.Remove(existingServer);
    }

    /// <summary>
    /// List.Find returns the first match in insertion order, or null when none matches; a server
    /// that was never started still has Owner.None from the constructor and matches None.
    /// </summary>
    public static PlayerServer GetExistingServer(Owner startedBy)
    {
        return _allPlayerServers.Find((server) => server.StartedBy == startedBy);
    }

    public PlayerServer(PlayerAppProcess appProcess)
    {
        AppProcess = appProcess;
        HostClient = null;
        StartedBy = Owner.None;
    }

    /// <summary>
    /// Returns -1 before Start; afterwards it reads the first local endpoint, which carries the
    /// port the OS assigned for the requested port 0.
    /// </summary>
    public int Port 
    { 
        get
        {
            return !IsRunning ? -1 : ((IPEndPoint)System.Linq.Enumerable.First(_server.LocalEndpoints)).Port;
        }
    }

    /// <summary>
    /// A missing host client is only logged and does not stop the start.
    /// </summary>
    public void Start(Owner startedBy=Owner.None)
    {
        if(null == HostClient)
        {
            Logger.reportError("Host client is not initialized");
        }

        // Port 0 asks the OS for any free loopback port; the real number is known only after the
        // listener has started.
        var endpoint = new IPEndPoint(IPAddress.Loopback, 0);
        var options = new WebSocketListenerOptions { SubProtocols = new[] { "text" } };
        // Only the player program talks to this server: a web page's handshake (an http or https Origin) is refused.
        options.HttpAuthenticationHandler = (request, response) => Task.FromResult(!(request.Headers.Get(vtortola.WebSockets.Http.RequestHeader.Origin) ?? "").StartsWith("http", StringComparison.OrdinalIgnoreCase));

        var rfc6455 = new vtortola.WebSockets.Rfc6455.WebSocketFactoryRfc6455();
        options.Standards.Add(rfc6455);
        _server = new WebSocketListener(endpoint, options);
        // Blocking here ensures the listener is bound before LocalEndpoints is read on the next
        // lines.
        _server.StartAsync().Wait();
        StartedBy = startedBy;

        AppProcess.Port = ((IPEndPoint)System.Linq.Enumerable.First(_server.LocalEndpoints)).Port;

        Logger.reportStatus("Mono Echo Server started at " + endpoint.ToString());

        IsRunning = true;

        // The token source lives only in this method, so nothing here cancels the accept loop; the
        // task is not awaited, so Start returns while accepting runs in the background.
        var cancellation = new CancellationTokenSource();
        var acceptingClients = Task.Run(() => AcceptWebSocketClientsAsync(_server, cancellation.Token));
    }

    // ONE ws client assumed
    private WebSocketListener _server = null;
    /// <summary>
    /// Holds the most recently accepted connection; the accept loop sets it, HandleConnectionAsync
    /// clears it, and RespondToClient and CanSchedulePlayerItem write to it.
    /// </summary>
    private WebSocket _client = null;
    /// <summary>
    /// With no connected client the JSON is dropped after logging; the write is not awaited, so
    /// this returns before sending finishes.
    /// </summary>
    public void RespondToClient(string json)
    {
        if (null == _client || !_client.IsConnected)
        {
            Logger.reportError("null or not connected ws client ");
            return;
        }
        _client.WriteStringAsync(json);
    }


    /// <summary>
    /// Because each connection's handler is awaited, a second client is not accepted until the
    /// first one's handling ends; any exception is logged and the loop tries again.
    /// </summary>
    private async Task AcceptWebSocketClientsAsync(WebSocketListener server, CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                _client = await server.AcceptWebSocketAsync(token);
                Logger.reportStatus("Connected " + _client?.ToString());
                if (null != _client)
                    await Task.Run(() => HandleConnectionAsync(_client, token));
            }
            catch (Exception aex)
            {
                Logger.reportError("Error Accepting clients: " + aex.GetBaseException().Message);
            }
        }
        Logger.reportStatus("Server Stop accepting clients");
    }

    /// <summary>
    /// Reads messages until the socket disconnects or the token is cancelled; a failure, such as
    /// malformed JSON or a bad number or bool, closes the socket, and in every case it is disposed
    /// and _client cleared so later replies are refused.
    /// </summary>
    private async Task HandleConnectionAsync(WebSocket ws, CancellationToken cancellation)
    {
        try
        {
            while (ws.IsConnected && !cancellation.IsCancellationRequested)
            {
                var message = await ws.ReadStringAsync(cancellation).ConfigureAwait(false);
                Logger.reportStatus("Message: " + message);
                // Startup notifications are checked first, so a message holding only the process
                // id key never becomes a player item; a null message makes both handlers return
                // false.
                if (!ProcessStartupNotification(message))
                    SchedulePlayerItem(message);
            }
        }
        catch (Exception ex)
        {
            Logger.reportError("Error Handling connection: " + ex.GetBaseException().Message);
            try
            {
                ws.CloseAsync();
            }
            catch { }
        }
        finally
        {
            ws.Dispose();
            ws = null;
            _client = null;
        }
    }

    /// <summary>
    /// Example: an object whose only key is the process id key with value "1234" calls
    /// AcquireProcess(1234); a non-numeric value throws and ends the connection.
    /// </summary>
    private bool ProcessStartupNotification(string msg)
    {
        if (null == msg) return false;

        IDictionary<string, string> items = JsonConvert.DeserializeObject<Dictionary<string, string>>(msg);
        if (null != items)
        {
            if (1 == items.Count && items.ContainsKey(PlayerGenericKeys.ProcessId))
            {
                AppProcess.AcquireProcess(Convert.ToInt32(items[PlayerGenericKeys.ProcessId]));
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts two message shapes, a single-key clean request or a full item request, and returns
    /// true only when the item was handed to the host.
    /// </summary>
    private bool SchedulePlayerItem(string msg)
    {
        if (null == msg) return false;

        IDictionary<string, string> items = JsonConvert.DeserializeObject<Dictionary<string, string>>(msg);
        if (null != items)
        {
            PlayerItemDescriptor newItem = null;

            // A clean request has no Id key, so the full-request block below leaves this item as
            // it is.
            if (1 == items.Count)
            {
                if (items.ContainsKey(PlayerItemKeys.Action))
                {
                    if (items[PlayerItemKeys.Action] == PlayerItemValues.Clean)
                    {
                        newItem = new PlayerItemDescriptor();
                        newItem.Status = PlayerItemDescriptor.ProcessingStatus.WaitForClean;
                    }
                }
            }

            if (PlayerItemKeys.MaxKeysAccepted >= items.Count)
            {
                if (items.ContainsKey(PlayerItemKeys.Id))
                {
                    // A full request needs Id, Action and at least one of Path or FileContents;
                    // the absent one of the two becomes an empty string.
                    if (items.ContainsKey(PlayerItemKeys.Path) || items.ContainsKey(PlayerItemKeys.FileContents))
                    {
                        if (items.ContainsKey(PlayerItemKeys.Action))
                        {
                            newItem = new PlayerItemDescriptor();
                            newItem.Path = items.ContainsKey(PlayerItemKeys.Path) ? items[PlayerItemKeys.Path] : "";
                            newItem.FileContents = items.ContainsKey(PlayerItemKeys.FileContents) ? items[PlayerItemKeys.FileContents] : "";
                            newItem.Id = items[PlayerItemKeys.Id];

                            if (items.ContainsKey(PlayerItemKeys.DependencyPath)) { newItem.DependencyPath = items[PlayerItemKeys.DependencyPath]; }
                            // bool.Parse takes "true" or "false" in any letter case and throws on
                            // anything else, which ends the connection.
                            if (items.ContainsKey(PlayerItemKeys.IgnoreInputs)) { newItem.IgnoreInputs = bool.Parse(items[PlayerItemKeys.IgnoreInputs]); }
                            if (items.ContainsKey(PlayerItemKeys.ResultGraph)) { newItem.IncludeGraphInResult = bool.Parse(items[PlayerItemKeys.ResultGraph]); }
                            if (items.ContainsKey(PlayerItemKeys.DbModeOnly)) { newItem.DbModeOnly = bool.Parse(items[PlayerItemKeys.DbModeOnly]); }

                            switch (items[PlayerItemKeys.Action])
                            {
                                case PlayerItemValues.Play:
                                    newItem.Status = PlayerItemDescriptor.ProcessingStatus.WaitForRun;
                                    newItem.ReprocessNeeded = true;
                                    newItem.NodeDetails = items.ContainsKey(PlayerItemKeys.NodeDetails) ? items[PlayerItemKeys.NodeDetails] : null;
                                    break;
                                case PlayerItemValues.Edit:
                                    newItem.Status = PlayerItemDescriptor.ProcessingStatus.WaitForEdit;
                                    break;
                                case PlayerItemValues.NodeInfo:
                                    newItem.Status = PlayerItemDescriptor.ProcessingStatus.WaitForNodesInfo;
                                    newItem.NodeDetails = items.ContainsKey(PlayerItemKeys.NodeDetails) ? items[PlayerItemKeys.NodeDetails] : null;
                                    break;
                                case PlayerItemValues.ExecuteNode:
                                    newItem.Status = PlayerItemDescriptor.ProcessingStatus.WaitForNodeExecution;
                                    // Node execution cannot proceed without the target node id, so
                                    // the request is rejected without telling the client.
                                    if (!items.ContainsKey(PlayerItemKeys.NodeToExecute))
                                    {
                                        Logger.reportError("Insufficient info for node execution " + newItem.Id + newItem.Path);
                                        return false;
                                    }

                                    newItem.NodeToExecuteId = items[PlayerItemKeys.NodeToExecute];
                                    break;

                                case PlayerItemValues.Save:
                                    newItem.Status = PlayerItemDescriptor.ProcessingStatus.WaitForSave;
                                    break;
                                default:
                                    Logger.reportError("Invalid action requested for " + newItem.Id + newItem.Path);
                                    return false;
                            }

                            // Path takes precedence over FileContents when both are present;
                            // text-only content is treated as a graph. Example: "Graph.DYN" gives
                            // ".dyn" and selects Dynamo, while "notes.txt" is rejected.
                            string pathExt = "";
                            if(!string.IsNullOrEmpty(newItem.Path))
                            {
                                pathExt = Path.GetExtension(newItem.Path).ToLower();
                            }
                            else if (!string.IsNullOrEmpty(newItem.FileContents))
                            {
                                // was from text
                                pathExt = ".dyn";
                            }

                            if (0 == pathExt.CompareTo(".dyn"))
                            {
                                newItem.Engine = PlayerItemDescriptor.RunningEngine.Dynamo;
                            }
                            else
                            {
                                Logger.reportError("Invalid running engine " + newItem.Id + newItem.Path);
                                return false;
                            }
                        }
                    }
                }
            }

            // newItem stays null when the message matched neither shape, and false is returned
            // with nothing logged or sent.
            if (null != newItem)
            {
                if (CanSchedulePlayerItem(newItem))
                {
                    HostClient.AddPlayerItem(newItem);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Scheduling is allowed only when the host holds no items and also accepts this one;
    /// rejectionResult starts as HostIsBusy, so a busy host reports that, while the host may
    /// replace it through ref. On rejection the item's Id, Path and reason are sent back to the
    /// current client.
    /// </summary>
    private bool CanSchedulePlayerItem(PlayerItemDescriptor newItem)
    {
        string rejectionResult = PlayerGenericValues.HostIsBusy;
        bool can = !HostClient.HasAnyPlayerItems() && HostClient.CanSchedulePlayerItem(newItem, ref rejectionResult);
        if (!can)
        {
            var json = JsonConvert.SerializeObject(
                new Dictionary<string, string> {
                    { PlayerItemKeys.Id, newItem.Id },
                    { PlayerItemKeys.Path, newItem.Path },
                    { PlayerItemKeys.Result, rejectionResult }
                });

            _client.WriteStringAsync(json);
        }

        return can;
    }

}
