/*
 * Registers a Revit external multi-server service and a built-in server, and carries provider
 * notifications from worker threads into Revit's API context. ExecuteResultsChanged first moves
 * itself onto the ProviderDispatcher thread, blocking the worker until that step completes. It
 * then records the arguments in a dictionary and raises the external event once per newly recorded
 * entry. ProviderExternalEventHandler later drains the marked entries through
 * RemoteResultsAccess.OnProviderEvent. A separate stack of actions is drained by
 * InternalExternalEventHandler. RegisterService must run before AddServer or ExecuteStartUpdater,
 * because both depend on the registry entry and key it creates.
 */
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
	/// <summary>
	/// The server the service adds to itself during RegisterService; it handles two kinds of
	/// external data.
	/// </summary>
	public class ResultsChangedServer : IResultsProviderServer
	{
		/// <summary>
		///   The static identifier of the RC server.
		/// </summary>
		public static ExternalServiceId Id = new ExternalServiceId(new Guid("6661389C-2324-4298-A8E6-F84C57648D1C"));

		#region IResultsProviderServer Members

		/// <summary>
		/// Returns the description of the service.
		/// </summary>
		/// <returns>The description.</returns>
		/// <remarks>The string can be any length.</remarks>
		public string GetDescription()
		{
			return "Results Builder - Results Changed Server";
		}

		/// <summary>
		/// Returns the name of the service.
		/// </summary>
		/// <returns>The name.</returns>
		/// <remarks>The string can be any length.</remarks>
		public string GetName()
		{
			return "ResultsChangedServer";
		}

		/// <summary>
		/// Unique identifier of the service provider. 
		/// </summary>
		/// <returns>The identifier.</returns>
		public Guid GetServerId()
		{
			return Id.Guid;
		}

		/// <summary>
		/// Service identifier of the service provider associated with this ExternalService Server.
		/// </summary>
		/// <returns>The external service identifier.</returns>
		public ExternalServiceId GetServiceId()
		{
			return ResultsProviderService.Id;
		}

		/// <summary>
		/// Custom data vendor identifier (must be unique across all vendors).
		/// </summary>
		/// <returns>The vendor identifier.</returns>
		public string GetVendorId()
		{
			return "JALRANIX";
		}

		/// <summary>
		/// Executes the service associated with this server.
		/// </summary>
		/// <param name="document">The document to which this server is registered.</param>
		/// <param name="data">An object containing the input data needed by the external data handler.</param>
		/// <returns>Returns true if success.  If this method returns false, the service will report an error.</returns>
		public bool Execute(Document document, IExternalData data)
		{
			// Any exception is swallowed, and other data types fall through to true, so this
			// server reports failure only when OnProviderEvent returns false.
			try
			{
				if (data is ResultsChangedServerData)
				{
					ResultsChangedEventArgs args = (data as ResultsChangedServerData).Arguments;
					return RemoteResultsAccess.OnProviderEvent(args);
				}

                if (data is StartUpdater)
                {
                    // A StartUpdater payload is used only as a signal; it carries no data.
                    ResultsBuilderApplication.RegisterResultsBuilderUpdater();
                }
            }
			catch (Exception)
			{
			}

			return true;
		}

		#endregion
	}

	public class ResultsChangedServerData : IExternalData
	{
		public ResultsChangedEventArgs Arguments
		{
			get;
			set;
		}
	}

	public class ResultsProviderService : IMultiServerService
	{
		public static ExternalServiceId Id = new ExternalServiceId(new Guid("559A170D-3F6B-40DA-A22D-56AFD7AB7074"));

        private static object lockerUpdater = new object();

        /// <summary>
        /// Set by RegisterService and passed back to ExecuteService, so ExecuteStartUpdater needs a
        /// prior registration.
        /// </summary>
        private static Guid ExecutionKey;

        internal static void ExecuteStartUpdater()
        {
            // Serializes concurrent calls that start the updater.
            lock (lockerUpdater)
            {
                ExternalServiceRegistry.ExecuteService(
                ExecutionKey,
                ResultsChangedServer.Id.Guid,
                new StartUpdater());
            }
        }

        public static void RegisterService()
		{
			ResultsProviderService service = new ResultsProviderService();
			// The braces that follow are an ordinary statement block rather than an object
			// initializer; IsRecordable is cleared by the statement inside it.
			ExternalServiceOptions options = new ExternalServiceOptions();
            {
                options.IsRecordable = false;
            };
            
    
            // Registers with a parallel execution policy and keeps the returned key for later
            // ExecuteService calls.
            ExecutionKey = ExternalServiceRegistry.RegisterService(service, options, ExecutionPolicy.Parallel);
			ResultsProviderService.AddServer(new ResultsChangedServer());
		}

		public static void AddServer(IResultsProviderServer server)
		{
			MultiServerService multiServices = ExternalServiceRegistry.GetService(ResultsProviderService.Id)as MultiServerService;
			multiServices.AddServer(server);
		}

		#region IMultiServerService

		private static object ExecuteResultsChangedLocker = new object();

		/// <summary>
		/// A false value means the arguments were added but no event was raised for them yet; true
		/// means an event was raised and the entry awaits ExectuteAllEvents. Adding a key equal to
		/// one already present throws.
		/// </summary>
		private static Dictionary<ResultsChangedEventArgs, bool> resultsChangedEventArgsStack = new Dictionary<ResultsChangedEventArgs, bool>();

		public static void ExecuteResultsChanged(ResultsChangedEventArgs data)
		{
			// The worker polls the queued operation every 10 ms, so it stays blocked until the
			// dispatcher has recorded the arguments below.
			if (ProviderDispatcher.Current != null)
				if (!ProviderDispatcher.Current.CheckAccess())
				{
					// The worker thread waits until the dispatcher thread has run this
					// method.
					var operation = ProviderDispatcher.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<ResultsChangedEventArgs>(ExecuteResultsChanged), data);
					while (operation.Status != System.Windows.Threading.DispatcherOperationStatus.Completed) System.Threading.Thread.Sleep(10);
					return;
				}

			lock (ExecuteResultsChangedLocker)
			{
				// Because the flag is cleared just before the test, the queuing branch is the one
				// that runs.
				RemoteResultsAccess.ExternalCommandMode = false;
				if (RemoteResultsAccess.ExternalCommandMode)
				{
					RemoteResultsAccess.OnProviderEvent(data);
				}
				else
				{
					resultsChangedEventArgsStack.Add(data, false);

					// Marks every unmarked entry and raises one external event per entry marked.
					// For example, with an empty dictionary and one new argument set, count is 1
					// and Raise is called once.
					int count = 0;
					List<ResultsChangedEventArgs> keys = new List<ResultsChangedEventArgs>(resultsChangedEventArgsStack.Keys);
					foreach (ResultsChangedEventArgs k in keys)
					{
						if (!resultsChangedEventArgsStack[k])
						{
							resultsChangedEventArgsStack[k] = true;
							count++;
						}
					}

					for (int i = 0; i < count; i++)
						RemoteResultsAccess.ExternalEvent.Raise();
				}
			}

		}

		/// <summary>
		/// Runs from the external event handler and processes only marked entries. It iterates over
		/// a snapshot of the keys so Remove inside the loop is allowed, and it removes each entry
		/// before dispatching it.
		/// </summary>
		internal static void ExectuteAllEvents()
		{
			if (resultsChangedEventArgsStack.Count > 0)
			{
				List<ResultsChangedEventArgs> keys = new List<ResultsChangedEventArgs>(resultsChangedEventArgsStack.Keys);
				foreach (ResultsChangedEventArgs k in keys)
				{
					if (resultsChangedEventArgsStack[k])
					{
						resultsChangedEventArgsStack.Remove(k);
						RemoteResultsAccess.OnProviderEvent(k);
					}
				}
			}
		}


		/// <summary>
		/// LIFO order: if actions A then B are pushed, B runs before A.
		/// </summary>
		private static Stack<Action> externalActions = new Stack<Action>();

		/// <summary>
		/// Each push raises the event once, but a single handler run drains the whole stack, so
		/// later raises may find it empty.
		/// </summary>
		internal static void RunInternalAction(Action action)
		{
			externalActions.Push(action);
			RemoteResultsAccess.InternalExternalEvent.Raise();
		}

		/// <summary>
		/// Keeps popping until empty, so actions pushed while draining also run in this pass.
		/// </summary>
		internal static void ExectuteInternalActions()
		{
			while (externalActions.Count > 0)
			{
				Action action = externalActions.Pop();
				action();
			}
		}
		#endregion

		#region IMultiServerService Members

		/// <summary>
		/// Any IResultsProviderServer may execute; other server types are refused.
		/// </summary>
		public bool CanExecute(IExternalServer server, Document document, IExternalData data)
		{
			if (server is IResultsProviderServer)
				return true;

			return false;
		}

		public bool Execute(IExternalServer server, Document document, IExternalData data)
		{
			return (server as IResultsProviderServer).Execute(document, data);
		}

		#endregion

		#region IExternalService Members

		public string GetDescription()
		{
			return "Results Builder service";
		}

		public string GetName()
		{
			return "ResultsBuilderService";
		}

		public ExternalServiceId GetServiceId()
		{
			return Id;
		}

		public string GetVendorId()
		{
			return "JALRANIX";
		}

		public bool IsValidServer(IExternalServer server)
		{
			if (server is IResultsProviderServer)
				return true;
			return false;
		}

		public void OnServersChanged(Document document, ServerChangeCause cause, IList<Guid> oldServers)
		{ }

		/// <summary>
		/// On a server disparity, Revit is asked to run the server updater.
		/// </summary>
		public DisparityResponse OnServersDisparity(Document document, IList<Guid> oldServers)
		{
			return DisparityResponse.RunServerUpdater;
		}

		#endregion
	}

	
	/// <summary>
	/// Runs the queued internal actions when RemoteResultsAccess.InternalExternalEvent fires.
	/// </summary>
	class InternalExternalEventHandler : IExternalEventHandler
    {
		#region IExternalEventHandler Members

		public void Execute(UIApplication api)
		{
			ResultsProviderService.ExectuteInternalActions();
		}

		public string GetName()
		{
			return "ResultBuilderProviderInternalExternalEventHandler";
		}

		public string GetDescription()
		{
			return "ResultsBuilder internal external event for provider notification.";
		}

		#endregion
	}

	class ProviderExternalEventHandler : IExternalEventHandler
	{
		public ResultsChangedEventArgs Arguments
		{
			get;
			set;
		}

		#region IExternalEventHandler Members

		/// <summary>
		/// Ignores the application argument and the Arguments property; it drains the shared
		/// dictionary instead.
		/// </summary>
		public void Execute(UIApplication api)
		{
			ResultsProviderService.ExectuteAllEvents();
		}

		public string GetName()
		{
			return "ResultBuilderProviderExternalEventHandler";
		}

		public string GetDescription()
		{
			return "ResultsBuilder external event for provider notification.";
		}

		#endregion
	}
}
