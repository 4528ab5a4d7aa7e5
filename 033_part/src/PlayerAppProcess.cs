/*
 * Tracks the host application process as a coarse state of None, Starting or Started.
 * AcquireProcess attaches to a running process by id and subscribes to its exit, so the state
 * falls back to None on its own when that process ends; Terminate kills it. WakeUpHost posts a
 * null window message to this process's own main window, so a host waiting on its message loop
 * gets a turn to look at new work.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System;

public class PlayerAppProcess
    {
        public enum AppState
        {
            None,
            Starting,
            Started,
            /// <summary>
            /// These aliases share values with the first members, so Shutdown and closed equal None
            /// and Active equals Started.
            /// </summary>
            Shutdown = None, closed = None, Active = Started
        }

        private Process playerProcess;

        public AppState State { get; private set; }
        public int Port { get; set; }

        public PlayerAppProcess()
        {
            State = AppState.None;
        }

        public void Terminate()
        {
            if(null != playerProcess)
            {
                // State is cleared before Kill, so readers see None even if the Exited handler has
                // not run yet.
                State = AppState.None;
                playerProcess.Kill();
            }
        }

        protected virtual void OnPlayerAppProcessExited(object sender, EventArgs e)
        {
            State = AppState.None;
        }

        public void AcquireProcess(int pid)
        {
            playerProcess = Process.GetProcessById(pid);
            if(null != playerProcess)
            {
                State = AppState.Started;
                // Exited is only raised when EnableRaisingEvents is true, so it is switched on
                // before the handler is attached.
                playerProcess.EnableRaisingEvents = true;
                playerProcess.Exited += OnPlayerAppProcessExited;
            }
            else
            {
                State = AppState.None;
            }
        }

        protected void StartApp()
        {
            State = AppState.Starting;
        }

        protected static void StartNewProcess(string appName, string startOptions)
        {
            ProcessStartInfo si = new ProcessStartInfo
            {
                FileName = appName,
                Arguments = startOptions,
                UseShellExecute = true
            };
            Process.Start( si );
        }


        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);


        public void WakeUpHost()
        {
            Process currentProc = System.Diagnostics.Process.GetCurrentProcess();
            bool reported = false;
            if (null != currentProc && !currentProc.HasExited)
            {
                try {
                    var hWnd = currentProc.MainWindowHandle;
                    if (hWnd.ToInt64() != 0)
                    {
                        // to wake up a window
                        // WM_NULL = 0x0000     Sends a null message that can be used to determine whether a window exists and to clear the send-message queue
                        reported = PostMessage(hWnd, 0, 0, 0);
                        // Returning here means the error report below follows only when no main
                        // window handle was found or reading it threw.
                        return;
                    }
                } catch { }
            }
            if (!reported)
            {
                Logger.reportError("wake up Revit failed");
            }
        }
    }
