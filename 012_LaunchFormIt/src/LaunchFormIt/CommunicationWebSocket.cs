/*
 * Connects a Revit UI document to a running FormIt process through a WebSocket client. Start
 * launches a thread that waits for FormIt to write its port to a temp file, connects to localhost
 * on that port, and then runs a send loop on the thread pool and a receive loop on its own thread.
 * Revit-side callers never touch the socket: UpdateViewOrientation3D and OnDocumentNameChanged
 * store JSON or a name under a lock and set a dirty flag, which SendMessages polls. Received text
 * goes to EventManager.HandleMessage; a close frame, cancellation, an error or a false result
 * clears m_running, which ends both loops.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.IO;

namespace LaunchFormIt
{
  public class CommunicationWebSocket
  {
    ClientWebSocket m_socket = new ClientWebSocket();
    Thread m_socketThread;
    CancellationTokenSource m_cts = new CancellationTokenSource();

    /// <summary>
    /// Set true only after the connection succeeds; whichever loop ends first, or Stop, clears it
    /// so the other loop stops too.
    /// </summary>
    bool m_running;
    /// <summary>
    /// Dirty flags are set by Revit-side callers and cleared by SendMessages before it sends the
    /// matching payload.
    /// </summary>
    bool m_messageCameraDirty;
    string m_cameraChangedStr;
    /// <summary>
    /// Last camera JSON accepted by UpdateViewOrientation3D, used only there to drop back-to-back
    /// duplicates.
    /// </summary>
    string m_prevCameraChangedStr;
    /// <summary>
    /// Starts false, so the first perspective view seen counts as a projection switch.
    /// </summary>
    bool m_prevIsPerspective;
    string m_documentName;
    readonly object m_cameraLock = new object();
    readonly object m_documentNameLock = new object();
    /// <summary>
    /// Starts true so that the title queued by the constructor is sent as soon as the send loop
    /// starts.
    /// </summary>
    bool m_documentNameDirty = true;

    public Autodesk.Revit.UI.UIDocument DocUI { get; set; }
    public Dispatcher MainDispatcher { get; set; }

    /// <summary>
    /// Invoked through MainDispatcher by getFormItPort, which runs on the socket thread, so the
    /// dialog is shown on the dispatcher's thread.
    /// </summary>
    Action<String, String, String> actionTaskDialog = (title, instruction, content) => {
      LaunchFormItCommand.ShowTaskDialog(title, instruction, content, "");
    };

    public CommunicationWebSocket(Autodesk.Revit.UI.UIDocument docUI, Dispatcher currentDispatcher)
    {
      DocUI = docUI;
      MainDispatcher = currentDispatcher;
      OnDocumentNameChanged(docUI.Document.Title);
    }

    ~CommunicationWebSocket()
    {
      Stop();
    }

    public void Stop()
    {
      // Cancelling the shared token aborts any pending connect, receive or send that was given
      // m_cts.Token.
      m_running = false;
      m_cts.Cancel();
    }

    public void OnDocumentNameChanged(string name)
    {
      lock (m_documentNameLock)
      {
        // The name is stored under the same lock that SendMessages uses, so it never reads a
        // half-updated name and flag pair.
        m_documentName = String.Copy(name);
        m_documentNameDirty = true;
      }
    }

    public void UpdateViewOrientation3D(ViewOrientation3D v3d)
    {
      EventManager em = EventManager.Instance;
      if (!em.m_enableCameraSync)
        return;

      View3D view3D = DocUI.ActiveGraphicalView as View3D;
      if (view3D != null)
      {
        // On a projection change, the matching open UI view is zoomed to fit and then v3d is
        // applied again, so the camera ends at the requested orientation.
        if (view3D.IsPerspective != m_prevIsPerspective)
        {
          m_prevIsPerspective = view3D.IsPerspective;
          // WebAppViewer3d doesn't support switching between orthographic/perspective without flying to the object
          foreach (var uiv in DocUI.GetOpenUIViews())
          {
            if (uiv.ViewId.Equals(view3D.Id))
            {
              uiv.ZoomToFit();
              break;
            }
          }
          view3D.SetOrientation(v3d);
        }
      }

      MessageCameraChanged msg = new MessageCameraChanged(
        new Point3D(v3d.EyePosition.X, v3d.EyePosition.Y, v3d.EyePosition.Z),
        new Vector3D(v3d.ForwardDirection.X, v3d.ForwardDirection.Y, v3d.ForwardDirection.Z),
        new Vector3D(v3d.UpDirection.X, v3d.UpDirection.Y, v3d.UpDirection.Z));

      string jsonStr = JsonConvert.SerializeObject(msg);

      // There are many cases identical view changes are repeated back to back.
      // This causes updating WebAppViewer3D twice and the face selection to be killed.
      // To work around the issue, ignore a view change if it's identical to the previous view change.
      if (jsonStr == m_prevCameraChangedStr)
        return;

      // Updated before the lock, so a later identical change is dropped even if this one has not
      // been sent yet.
      m_prevCameraChangedStr = jsonStr;

      // A newer camera overwrites an unsent one, so only the latest orientation reaches FormIt.
      lock (m_cameraLock)
      {
        m_cameraChangedStr = jsonStr;
        m_messageCameraDirty = true;
      }
    }

    public void Start(int processID)
    {
      try
      {
        EventManager em = EventManager.Instance;
        m_socketThread = new Thread(() =>
        {
          try
          {
            // Blocks for up to about 600 s (6000 polls of 100 ms); 0 means no port, and the thread
            // then ends without connecting.
            int port = getFormItPort(processID);
            if (port == 0)
              return;

            string addr = "ws://localhost:" + port.ToString();
            m_socket.ConnectAsync(new Uri(addr), m_cts.Token).Wait(m_cts.Token);
          }
          catch (Exception ex)
          {
            // Connection failures and cancellation during connect are only written to the Revit
            // journal, and the thread ends.
            DocUI.Application.Application.WriteJournalComment("LaunchFormIt unexpected exception when starting the WebSocket server: " + ex.TargetSite.Name + ": " + ex.Message, true);
            return;
          }

          m_running = true;
          // When receiving ends, the socket is aborted while the send loop exits because m_running
          // is false.
          var sendTask = Task.Run(async () => await SendMessages());
          var recvTask = ReceiveMessages();
          recvTask.Wait();
          m_socket.Abort();
        });
        m_socketThread.Start();
      }
      catch (Exception ex)
      {
        DocUI.Application.Application.WriteJournalComment("LaunchFormIt unexpected exception when executing the WebSocket thread: " + ex.TargetSite.Name + ": " + ex.Message, true);
        return;
      }
    }

    async Task ReceiveMessages()
    {
      EventManager em = EventManager.Instance;

      while (m_running)
      {
        var receiveBuffer = new ArraySegment<byte>(new byte[4096]);
        WebSocketReceiveResult res = null;
        string jsonStr = null;

        using (var ms = new MemoryStream())
        {
          try
          {
            do
            {
              // Chunks are appended until EndOfMessage; for example, a 10000-byte message could
              // arrive as 4096 + 4096 + 1808 bytes.
              res = await m_socket.ReceiveAsync(receiveBuffer, m_cts.Token);

              if (res.MessageType == WebSocketMessageType.Close)
              {
                m_running = false;
                break;
              }

              ms.Write(receiveBuffer.Array, receiveBuffer.Offset, res.Count);
            } while (!res.EndOfMessage);
          }
          catch (OperationCanceledException)
          {
            m_running = false;
            return;
          }
          catch (Exception ex)
          {
            DocUI.Application.Application.WriteJournalComment("LaunchFormIt unexpected exception when receiving WebSocket messages: " + ex.TargetSite.Name + ": " + ex.Message, true);
            m_running = false;
            return;
          }

          // A close frame ends the loop before anything is passed to HandleMessage.
          if (!m_running) break;

          ms.Seek(0, SeekOrigin.Begin);

          // Only text is decoded, so a binary message reaches HandleMessage with jsonStr still
          // null.
          if (res.MessageType == WebSocketMessageType.Text)
          {
            using (var reader = new StreamReader(ms, Encoding.UTF8))
            {
              jsonStr = reader.ReadToEnd();
            }
          }
        }

        if (!em.HandleMessage(DocUI, MainDispatcher, jsonStr))
        {
          m_running = false;
          return;
        }
      }
    }

    async Task SendMessages()
    {
      try
      {
        while (m_running)
        {
          // The flag is cleared before the string is read, so a change that arrives during the
          // send sets it again and is sent on the next pass.
          if (m_messageCameraDirty)
          {
            m_messageCameraDirty = false;
            byte[] buffer;
            lock (m_cameraLock)
            {
              buffer = Encoding.UTF8.GetBytes(m_cameraChangedStr);
            }
            await m_socket.SendAsync(new ArraySegment<byte>(buffer, 0, buffer.Length), WebSocketMessageType.Text, true, m_cts.Token);
          }

          if (m_documentNameDirty)
          {
            m_documentNameDirty = false;
            byte[] buffer;
            lock (m_documentNameLock)
            {
              MessageDocumentNameChanged msg = new MessageDocumentNameChanged(m_documentName);
              string jsonStr = JsonConvert.SerializeObject(msg);
              buffer = Encoding.UTF8.GetBytes(jsonStr);
            }
            await m_socket.SendAsync(new ArraySegment<byte>(buffer, 0, buffer.Length), WebSocketMessageType.Text, true, m_cts.Token);
          }
        }
      }
      catch (OperationCanceledException)
      {
        m_running = false;
        return;
      }
      catch (Exception ex)
      {
        DocUI.Application.Application.WriteJournalComment("LaunchFormIt unexpected exception when sending WebSocket messages: " + ex.TargetSite.Name + ": " + ex.Message, true);
        m_running = false;
        return;
      }
    }

    /// <summary>
    /// Polls every 100 ms for up to 6000 tries for the temp file FormIt_&lt;processID&gt;.port,
    /// then reads it, deletes it and parses the port. An IOException is retried every 100 ms, and
    /// the tenth one propagates to the caller. A port of 0 shows the connection error dialog and is
    /// returned.
    /// </summary>
    int getFormItPort(int processID)
    {
      var filePath = Path.GetTempPath() + @"\FormIt_" + processID + ".port";
      bool fileFound = false;
      int index;
      for (index = 0; index < 6000; index++)
      {
        if (File.Exists(filePath))
        {
          fileFound = true;
          break;
        }

        Thread.Sleep(100);
      }

      if (!fileFound)
        return 0;

      for (int retry = 0; retry < 10; retry++)
      {
        try
        {
          var contents = File.ReadAllText(filePath);
          File.Delete(filePath);
          var port = int.Parse(contents);
          if (port == 0)
            MainDispatcher.BeginInvoke(DispatcherPriority.Normal, actionTaskDialog, RFAToAXMAddon.Properties.StringResources.LaunchFormItMsgConnectionErrorTitle, 
              RFAToAXMAddon.Properties.StringResources.LaunchFormItMsgConnectionErrorInstruction, RFAToAXMAddon.Properties.StringResources.LaunchFormItMsgConnectionErrorContent);
          return port;
        }
        catch (IOException) when (retry < 9)
        {
          Thread.Sleep(100);
        }
      }

      return 0;
    }
  }
}
