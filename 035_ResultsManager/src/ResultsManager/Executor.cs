/*
 * Runs named actions through a Revit external event, one action per Execute call, with a single
 * shared instance. TotalEventsExecute adds a pair of delegates to a FIFO queue and raises the
 * event only when the queue was empty. Execute runs the external delegate of the head inside a
 * transaction, then the optional local one, removes the head, and raises the event again while
 * work remains. While actions are pending, a counted trigger keeps a one-second timer posting
 * messages to Revit's main window. Disposal is deferred: a flag is set, and OnDispose clears the
 * instance only once the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.UI;

namespace ResultsManager
{
    /// <summary>
    /// IWin32Window lets the executor act as an owner window whose handle is the host process's
    /// main window; IExternalEventHandler makes Revit call Execute after externalEvent is raised.
    /// </summary>
    public sealed class Executor : System.Windows.Threading.DispatcherObject, IWin32Window, IExternalEventHandler
    {
        /// <summary>
        /// Null until Create or Update builds it; OnDispose resets it to null.
        /// </summary>
        private static Executor instance = null;
        private static object syncInstance = new object();
        private UIApplication uiApp;
        private bool dispose = false;
        private Document revitDocument;
        private MainForm mainForm;
        private ExternalEvent externalEvent;
        /// <summary>
        /// True only while an external delegate is running inside Invoke; ActiveActionKey and
        /// CancelActiveLocalAction depend on it.
        /// </summary>
        private static bool actionInvoked;
        /// <summary>
        /// Set during an external delegate to skip that action's local delegate; reset after every
        /// action.
        /// </summary>
        private bool cancelLocalAction;
        /// <summary>
        /// Suppresses activating the main form when the queue next drains.
        /// </summary>
        private bool cancelSwitchingToThisWindow;
        /// <summary>
        /// The head stays queued until Execute has finished it, so Count &gt; 0 means work is
        /// pending or running.
        /// </summary>
        private Queue<KeyValuePair<string, TotalAction>> actions = new Queue<KeyValuePair<string, TotalAction>>();
        /// <summary>
        /// Reference count of trigger holders; the timer runs only while it is above zero.
        /// </summary>
        private int triggerCounter = 0;
        private object syncTrigger = new object();
        /// <summary>
        /// Created disabled; AddExternalEventsTrigger starts it and ReleaseExternalEventsTrigger
        /// stops it.
        /// </summary>
        private System.Threading.Timer timer = new System.Threading.Timer(TimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
        private static IntPtr revitMainWindowHandle = IntPtr.Zero;

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hWnd, Int32 msg, UInt32 wParam, UInt32 lParam);

        /// <summary>
        /// Pairs the delegate run inside a transaction (External) with one run afterwards unless
        /// cancelled (Local).
        /// </summary>
        private class TotalAction
        {
            public TotalAction(Action external, Action local)
            {
                External = external;
                Local = local;
            }
            public Action External { get; internal set; }
            public Action Local { get; internal set; }
        }

        /// <summary>
        /// Runs on a timer thread every second while triggers are held. It looks up Revit's main
        /// window once and caches the handle, then posts a middle-button-up message without
        /// waiting, so Revit's message loop gets input while actions are pending.
        /// </summary>
        private static void TimerElapsed(object sender)
        {
            if (revitMainWindowHandle == IntPtr.Zero)
            {
                Process[] processes = Process.GetProcessesByName("Revit");
                foreach (Process p in processes)
                {
                    if (p.ProcessName == "Revit")
                    {
                        revitMainWindowHandle = p.MainWindowHandle;
                        break;
                    }
                }
            }
            if (revitMainWindowHandle != IntPtr.Zero)
            {
                const int WM_MBUTTONUP = 0x0208;
                PostMessage(revitMainWindowHandle, WM_MBUTTONUP, 1, MakeLParam(0, 0));
            }
        }

        /// <summary>
        /// Packs two 16-bit values into one message parameter: (3, 2) gives 0x00020003, and (0, 0)
        /// gives 0.
        /// </summary>
        private static uint MakeLParam(int wLow, int wHigh)
        {
            return ((uint)((wHigh << 16) | (wLow & 0xffff)));
        }

        private Executor()
        { }

        /// <summary>
        /// Passing withoutMainForm = true builds an instance with no form that only runs queued
        /// actions, as Update does. DocView3Ds is static, so it is created once and survives later
        /// instances.
        /// </summary>
        private Executor(Document revitDocument, bool withoutMainForm = false)
        {
            this.revitDocument = revitDocument;

            if (DocView3Ds == null)
            {
                DocView3Ds = new List<KeyValuePair<string, View3D>>();
            }

            externalEvent = ExternalEvent.Create(this);
            actionInvoked = false;
            if (!withoutMainForm)
            {
                SetLanguageRevitBased();
                mainForm = new MainForm();
            }
        }

        public static bool Created
        {
            get
            {
                return instance != null;
            }
        }

        public static Executor Instance
        {
            get
            {
                return instance;
            }
        }

        public Document Document
        {
            get
            {
                return revitDocument;
            }
        }

        public UIApplication UIApp
        {
            get
            {
                return uiApp;
            }
        }

        public static List<KeyValuePair<string, View3D>> DocView3Ds
        {
            get;
            private set;
        }

        /// <summary>
        /// Gives the context of the head action only while its external delegate is running, and an
        /// empty string otherwise.
        /// </summary>
        public static string ActiveActionKey
        {
            get
            {
                if (actionInvoked)
                {
                    if (instance != null)
                    {
                        if (instance.actions.Count > 0)
                        {
                            return instance.actions.Peek().Key;
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// The first holder (0 to 1) starts the timer with a 1000 ms delay and a 1000 ms period,
        /// and later calls only increase the count. Returns false when there is no instance.
        /// </summary>
        public static bool AddExternalEventsTrigger()
        {
            if (instance != null)
            {
                lock (instance.syncTrigger)
                {
                    instance.triggerCounter++;
                    if (instance.triggerCounter == 1)
                    {
                        instance.timer.Change(1000, 1000);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes one holder, or all holders when all is true, and stops the timer at zero. For
        /// example, a count of 3 with all = false becomes 2 and the timer keeps running, while all
        /// = true sets it to 0. A count already at 0 is left unchanged.
        /// </summary>
        public static bool ReleaseExternalEventsTrigger(bool all = false)
        {
            if (instance != null)
            {
                lock (instance.syncTrigger)
                {
                    if (instance.triggerCounter > 0)
                    {
                        instance.triggerCounter -= all ? instance.triggerCounter : 1;
                        if (instance.triggerCounter == 0 || all)
                        {
                            instance.timer.Change(Timeout.Infinite, Timeout.Infinite);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        #region Create/Destroy
        /// <summary>
        /// If the existing instance is marked for disposal, its queue is cleared so that OnDispose
        /// can actually drop it, and a fresh instance is built. Otherwise the existing instance is
        /// returned unchanged.
        /// </summary>
        public static Executor Create(Document revitDocument)
        {
            lock (syncInstance)
            {
                if (instance != null && instance.dispose)
                {
                    instance.actions.Clear();
                    instance.OnDispose();
                }
                if (instance == null)
                {
                    instance = new Executor(revitDocument);
                }
            }
            return instance;
        }

        /// <summary>
        /// With a live instance that has a form, this rebinds it to the document and refreshes the
        /// form. With a null document, the form closes unless at least two documents are open. With
        /// no instance, it looks for a stored 3D view whose key is this document's unique id.
        /// </summary>
        public static void Update(Document revitDocument)
        {
            lock (syncInstance)
            {
                if (instance != null)
                {
                    if (instance.dispose)
                    {
                        instance.actions.Clear();
                        instance.OnDispose();
                    }
                    else
                    {
                        if (instance.mainForm != null)
                        {
                            instance.revitDocument = revitDocument;
                            instance.SetLanguageRevitBased();
                            instance.mainForm.Initialize(revitDocument);
                            if (revitDocument != null)
                            {
                                instance.mainForm.AddItemsInfo();
                                instance.mainForm.SelectItem(Guid.Empty);
                            }
                            else
                            {
                                if (instance.UIApp != null && instance.UIApp.Application.Documents.Size < 2)
                                {
                                    instance.mainForm.Close();
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (revitDocument != null)
                    {
                        if (DocView3Ds != null)
                        {
                            foreach (var docView in DocView3Ds)
                            {
                                if (docView.Value != null)
                                {
                                    if (docView.Key == ResultsAccess.GetDocumentUniqueId(revitDocument))
                                    {
                                        Document docViewDoc = ResultsAccess.GetDocument(docView.Key);
                                        if (docViewDoc != null)
                                        {
                                            if (docViewDoc.IsValidObject)
                                            {
                                                // Builds an instance without a form and queues
                                                // deletion of that view. The delegate runs later
                                                // from Execute, so the list entry is removed then
                                                // and not while this loop enumerates it.
                                                instance = new Executor(revitDocument, true);
                                                Instance.TotalEventsExecute("OnDeleteView3D", delegate ()
                                                {
                                                    try
                                                    {
                                                        if (docViewDoc.IsModifiable)
                                                        {
                                                            docViewDoc.Delete(docView.Value.Id);
                                                            DocView3Ds.Remove(docView);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    // Set even when deletion failed or was skipped, so
                                                    // this instance without a form is torn down once its
                                                    // queue drains.
                                                    instance.dispose = true;
                                                }, null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// An empty queue starts a new chain: flags are reset, one trigger is taken, and the event
        /// is raised. Otherwise the item is only appended, because Execute re-raises while items
        /// remain. With duplicate = false, the call is ignored if any queued entry, head included,
        /// has the same context: with [A, B], adding B is ignored, while adding C gives [A, B, C].
        /// </summary>
        public void TotalEventsExecute(string context, Action externalAction, Action localAction = null, bool duplicate = true)
        {
            lock (syncInstance)
            {
                if (actions.Count == 0)
                {
                    actions.Enqueue(new KeyValuePair<string, TotalAction>(context, new TotalAction(externalAction, localAction)));
                    actionInvoked = false;
                    cancelLocalAction = false;
                    // Only the context that starts a chain decides whether the form is activated
                    // when that chain ends.
                    cancelSwitchingToThisWindow = context == "OnSelectedResultsExplorer";
                    AddExternalEventsTrigger();
                    externalEvent.Raise();
                }
                else
                {
                    if (context != actions.Peek().Key || duplicate)
                    {
                        if (!duplicate)
                        {
                            foreach (KeyValuePair<string, TotalAction> keyValuePair in actions)
                            {
                                if (keyValuePair.Key == context)
                                {
                                    return;
                                }
                            }
                        }
                        actions.Enqueue(new KeyValuePair<string, TotalAction>(context, new TotalAction(externalAction, localAction)));
                    }
                }
            }
        }

        /// <summary>
        /// Has an effect only while an external delegate runs; the head's local delegate is then
        /// skipped.
        /// </summary>
        public void CancelActiveLocalAction()
        {
            if (actionInvoked)
            {
                cancelLocalAction = true;
            }
        }

        /// <summary>
        /// If actions are still queued, the instance survives until Execute drains the queue and
        /// calls OnDispose.
        /// </summary>
        public static void Dispose()
        {
            if (instance != null)
            {
                instance.dispose = true;
                instance.OnDispose();
            }
        }
        #endregion

        #region Functions
        public void Run(Document revitDocument)
        {
            if (mainForm == null)
            {
                return;
            }
            this.revitDocument = revitDocument;
            Run(Guid.Empty);
        }

        /// <summary>
        /// The form is initialized and shown only when it is not already visible; otherwise only
        /// the selection changes.
        /// </summary>
        public void Run(Guid selectedResults)
        {
            if (mainForm == null)
            {
                return;
            }
            if (!mainForm.Visible)
            {
                SetLanguageRevitBased();
                mainForm.Initialize(revitDocument);
                mainForm.AddItemsInfo();
                mainForm.ShowManager(this);
            }
            mainForm.SelectItem(selectedResults);
        }

        public void SelectResults(Guid resultsId)
        {
            if (mainForm == null)
            {
                return;
            }
            mainForm.SelectItem(resultsId);
        }

        public static void Localize()
        {
            if (instance == null)
            {
                return;
            }
            instance.SetLanguageRevitBased();
        }
        #endregion

        /// <summary>
        /// Processes exactly one action per call. revitDocument temporarily points at the active UI
        /// document, so Invoke opens its transaction there, and the stored document is restored
        /// afterwards. When the queue is empty, the trigger taken by TotalEventsExecute is
        /// released, then the instance is torn down if it is disposing, or else the main form is
        /// activated unless that was suppressed.
        /// </summary>
        public void Execute(Autodesk.Revit.UI.UIApplication app)
        {
            uiApp = app;
            Document doc = revitDocument;
            revitDocument = app.ActiveUIDocument != null ? app.ActiveUIDocument.Document : null;
            if (instance != null)
            {
                if (actions.Count > 0)
                {
                    Invoke();
                    if (!cancelLocalAction)
                    {
                        if (actions.Peek().Value.Local != null)
                        {
                            actions.Peek().Value.Local();
                        }
                    }
                    cancelLocalAction = false;
                    // Dequeued only after both delegates have run, so calls made meanwhile append
                    // without raising the event again.
                    actions.Dequeue();
                }
                revitDocument = doc;
                if (actions.Count > 0)
                {
                    externalEvent.Raise();
                }
                else
                {
                    ReleaseExternalEventsTrigger();
                    if (instance.dispose)
                    {
                        OnDispose();
                    }
                    else
                    {
                        if (!cancelSwitchingToThisWindow)
                        {
                            mainForm.SwitchToThisDialog();
                        }
                        else
                        {
                            cancelSwitchingToThisWindow = false;
                        }
                    }
                }
            }
        }

        public string GetName()
        {
            return "RESULTS_MANAGER_EXECUTOR";
        }

        public IntPtr Handle
        {
            get
            {
                return Process.GetCurrentProcess().MainWindowHandle;
            }
        }

        /// <summary>
        /// With a document, the external delegate runs inside a transaction named after the
        /// context; any exception rolls back all of its changes. Without a document, it runs
        /// directly and exceptions are swallowed. actionInvoked is true only while the delegate
        /// runs.
        /// </summary>
        private void Invoke()
        {
            if (revitDocument != null)
            {
                Transaction tr = new Transaction(revitDocument);

                try
                {
                    tr.SetName(actions.Peek().Key);
                    tr.Start();
                    actionInvoked = true;
                    actions.Peek().Value.External();
                    tr.Commit();
                }
                catch
                {
                    tr.RollBack();
                }
                finally
                {
                    actionInvoked = false;
                }
            }
            else
            {
                try
                {
                    actionInvoked = true;
                    actions.Peek().Value.External();
                }
                catch
                {
                }
                finally
                {
                    actionInvoked = false;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the instance is marked for disposal and its queue is empty.
        /// Otherwise Execute calls it again once the queue drains. Disposing externalEvent stops
        /// further Execute calls.
        /// </summary>
        private void OnDispose()
        {
            if (instance != null)
            {
                if (instance.dispose)
                {
                    lock (syncInstance)
                    {
                        if (instance.actions.Count == 0)
                        {
                            instance.externalEvent.Dispose();
                            instance.mainForm = null;
                            instance = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps Revit's UI language to a culture name, defaulting to en-US, and does nothing
        /// without a document. Both the thread's culture and UI culture are replaced if either name
        /// differs, compared case-insensitively. Only the current thread is affected.
        /// </summary>
        private void SetLanguageRevitBased()
        {
            if (revitDocument == null)
            {
                return;
            }
            string language;
            switch(revitDocument.Application.Language)
            {
                case Autodesk.Revit.ApplicationServices.LanguageType.German:
                    {
                        language = "de-DE";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Spanish:
                    {
                        language = "es-ES";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.French:
                    {
                        language = "fr-FR";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Italian:
                    {
                        language = "it-IT";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Dutch:
                    {
                        language = "nl-NL";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Chinese_Simplified:
                    {
                        language = "zh-CN";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Chinese_Traditional:
                    {
                        language = "zh-TW";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Japanese:
                    {
                        language = "ja-JP";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Korean:
                    {
                        language = "ko-KR";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Russian:
                    {
                        language = "ru-RU";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Czech:
                    {
                        language = "cs-CZ";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Polish:
                    {
                        language = "pl-PL";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Hungarian:
                    {
                        language = "hu-HU";
                        break;
                    }
                case Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese:
                    {
                        language = "pt-BR";
                        break;
                    }
                default:
                    {
                        language = "en-US";
                        break;
                    }
            }
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(language);

            if ((string.Compare(System.Threading.Thread.CurrentThread.CurrentCulture.Name, culture.Name, true) != 0) ||
                (string.Compare(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, culture.Name, true) != 0))
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;

                System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
