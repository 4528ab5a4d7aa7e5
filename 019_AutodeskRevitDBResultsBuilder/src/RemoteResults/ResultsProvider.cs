/*
 * Defines the provider side of the results pipeline. ResultsProviderBase exposes public Query,
 * Get, Update and Load methods that wrap abstract or virtual On* hooks. With ControlType.Sync a
 * hook runs on the caller's thread. With ControlType.Async it runs on a newly started thread, and
 * ResultsPackageChanged reports completion. The file also holds message and progress event
 * arguments, a static events manager that counts outstanding async operations and forwards events
 * to the ProviderDispatcher thread, an exception type carrying its provider, and a static registry
 * that rejects duplicate providers.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Threading;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
	/// <summary>
	/// Subclasses implement the On* hooks; callers use the non-abstract wrappers, which decide the
	/// thread the hook runs on.
	/// </summary>
	public abstract class ResultsProviderBase : IResultsProvider
	{
		public abstract Guid GUID { get; }
		public abstract string Name { get; }
		public abstract string VendorId { get; }
		public abstract string VendorDescription { get; }

		/// <summary>
		/// The controlType the wrapper received is passed through, so an implementation runs on a
		/// worker thread when it sees Async.
		/// </summary>
		public abstract void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<LinearResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync);
		public abstract void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<string> resultsNames, Document document, ControlType controlType = ControlType.Sync);
		public abstract void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<SurfaceResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync);
		public abstract void OnQuery(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<NodeResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync);
		public abstract List<ResultsPackageDescriptor> OnGet(GetType type, Document document, ControlType controlType = ControlType.Sync);
		public abstract void OnLoad(ICollection<ResultsPackage> packages, Document document, ControlType controlType = ControlType.Sync);
		public abstract object OnAction(ProviderAction action, object actionObject = null);

		/// <summary>
		/// Does nothing by default, so on a provider that does not override it, an async Update
		/// only raises AsyncUpdateDone with the same descriptors.
		/// </summary>
		public virtual void OnUpdate(UpdateType updateType, Document document, ICollection<ResultsPackageDescriptor> descriptors, ControlType controlType = ControlType.Sync)
		{
		}


		/// <summary>
		/// In every async path this event is invoked on the worker thread that ran the hook, so
		/// handlers must marshal to a UI or API thread themselves.
		/// </summary>
		public event ResultsChanged ResultsPackageChanged;
		
		// Query

		public virtual void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<LinearResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync)
		{
			// The async branch returns as soon as the thread starts; the caller gets completion
			// only through AsyncQueryDone, which carries this provider, the same package and the
			// document.
			if (controlType == ControlType.Async)
			{
				Thread thread = new Thread(delegate()
				{
					OnQuery(package, elements, loads, resultsTypes, document, controlType);
					// The event is raised only after OnQuery has returned. With no subscriber,
					// nothing signals that the query finished.
					if (ResultsPackageChanged != null)
						ResultsPackageChanged(this, new ResultsChangedEventArgs(ChangedAction.AsyncQueryDone)
						{
							Provider = this,
							Packages = new List<ResultsPackage>() { package },
							Document = document
						});
				});
				thread.Start();
			}
			else
				OnQuery(package, elements, loads, resultsTypes, document, controlType);
		}

		/// <summary>
		/// Same pattern as the linear overload, but the results are selected by name.
		/// </summary>
		public virtual void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<string> resultsNames, Document document, ControlType controlType = ControlType.Sync)
		{
			if (controlType == ControlType.Async)
			{
				Thread thread = new Thread(delegate()
				{
					OnQuery(package, elements, loads, resultsNames, document, controlType);
					if (ResultsPackageChanged != null)
						ResultsPackageChanged(this, new ResultsChangedEventArgs(ChangedAction.AsyncQueryDone)
						{
							Provider = this,
							Packages = new List<ResultsPackage>() { package },
							Document = document
						});
				});
				thread.Start();
			}
			else
				OnQuery(package, elements, loads, resultsNames, document, controlType);
		}

		/// <summary>
		/// Same pattern as the linear overload, for surface result types.
		/// </summary>
		public virtual void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<SurfaceResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync)
		{
			if (controlType == ControlType.Async)
			{
				Thread thread = new Thread(delegate()
				{
					OnQuery(package, elements, loads, resultsTypes, document, controlType);
					if (ResultsPackageChanged != null)
						ResultsPackageChanged(this, new ResultsChangedEventArgs(ChangedAction.AsyncQueryDone)
						{
							Provider = this,
							Packages = new List<ResultsPackage>() { package },
							Document = document
						});
				});
				thread.Start();
			}
			else
				OnQuery(package, elements, loads, resultsTypes, document, controlType);
		}

		/// <summary>
		/// Same pattern as the linear overload, for node result types.
		/// </summary>
		public virtual void Query(ResultsPackage package, ICollection<ElementId> elements, ICollection<ElementId> loads,
			ICollection<NodeResultType> resultsTypes, Document document, ControlType controlType = ControlType.Sync)
		{
			if (controlType == ControlType.Async)
			{
				Thread thread = new Thread(delegate()
				{
					OnQuery(package, elements, loads, resultsTypes, document, controlType);
					if (ResultsPackageChanged != null)
						ResultsPackageChanged(this, new ResultsChangedEventArgs(ChangedAction.AsyncQueryDone)
						{
							Provider = this,
							Packages = new List<ResultsPackage>() { package },
							Document = document
						});
				});
				thread.Start();
			}
			else
				OnQuery(package, elements, loads, resultsTypes, document, controlType);
		}

		/// <summary>
		/// In sync mode this returns OnGet's list. In async mode it returns null at once, and the
		/// descriptors arrive later in AsyncGetDone arguments.
		/// </summary>
		public virtual List<ResultsPackageDescriptor> Get(GetType type, Document document, ControlType controlType = ControlType.Sync)
		{
			if (controlType == ControlType.Async)
			{
				Thread thread = new Thread(delegate()
				{
					// OnGet runs inside the object initializer, so the arguments exist only after
					// the provider has produced its descriptors.
					ResultsChangedEventArgs args
						= new ResultsChangedEventArgs(ChangedAction.AsyncGetDone)
						{
							Provider = this,
							Descriptors = OnGet(type, document, controlType),
							Document = document
						};
					// Unlike the other async paths, the missing-subscriber case is not silent: the
					// arguments go to ResultsProviderService.ExecuteResultsChanged, which queues
					// them for the Revit external event.
					if (ResultsPackageChanged != null)
						ResultsPackageChanged(this, args);
					else
						ResultsProviderService.ExecuteResultsChanged(args);
				});
				thread.Start();
			}
			else
				return OnGet(type, document, controlType);

			// Reached only from the async branch, because the sync branch has already returned.
			return null;
		}

		public virtual void Update(UpdateType updateType, Document document, ICollection<ResultsPackageDescriptor> descriptors, ControlType controlType =ControlType.Sync)
		{
			if (controlType == ControlType.Async)
			{
				Thread thread = new Thread(delegate()
				{
					OnUpdate(updateType, document, descriptors, controlType);
					if (ResultsPackageChanged != null)
						ResultsPackageChanged(this, new ResultsChangedEventArgs(ChangedAction.AsyncUpdateDone)
						{
							Provider = this,
							Descriptors = descriptors,
							Document = document
						});
				});
				thread.Start();
			}
			else
				OnUpdate(updateType, document, descriptors, controlType);
		}

		/// <summary>
		/// The async branch reports AsyncLoadDone with the same packages collection that was passed
		/// in.
		/// </summary>
		public virtual void Load(ICollection<ResultsPackage> packages, Document document, ControlType controlType = ControlType.Sync)
		{
			if (controlType == ControlType.Async)
			{
				Thread thread = new Thread(delegate()
				{
					OnLoad(packages, document, controlType);
					if (ResultsPackageChanged != null)
						ResultsPackageChanged(this, new ResultsChangedEventArgs(ChangedAction.AsyncLoadDone)
						{
							Provider = this,
							Packages = packages,
							Document = document
						});
				});
				thread.Start();
			}
			else
				OnLoad(packages, document, controlType);
		}

		/// <summary>
		/// C# lets only the declaring class invoke an event, so subclasses use this to raise
		/// ResultsPackageChanged; it does nothing when no one subscribes.
		/// </summary>
		protected void RaiseResultsPackageChanged(ResultsChangedEventArgs arguments)
		{
			if (ResultsPackageChanged != null)
				ResultsPackageChanged(this, arguments);
		}

		/// <summary>
		/// Always synchronous: no controlType is taken, and the result of OnAction is returned
		/// directly.
		/// </summary>
		public object Action(ProviderAction action, object actionObject = null)
		{
			return OnAction(action, actionObject);
		}

		/// <summary>
		/// Reports Accessible unless a subclass overrides it.
		/// </summary>
		public virtual ProviderStatus Status
		{
			get
			{
				return ProviderStatus.Accessible;
			}
		}


	}

	/// <summary>
	/// A value type, so each assignment or property read yields a copy.
	/// </summary>
	public struct ResultsProviderMessage
	{
		public string Title
		{
			get;
			set;
		}
		public long Code
		{
			get;
			set;
		}
		public ResultsProviderMessageCode MessageCode
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		public ResultsProviderMessageType Type
		{
			get;
			set;
		}
		public ResultsProviderMessageOption Option
		{
			get;
			set;
		}
	}

	public struct ResultsProviderProgress
	{
		public float Progress
		{
			get;
			set;
		}
		public ResultsPackageDescriptor Descriptor
		{
			get;
			set;
		}
		public ResultsPackage Package
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Each constructor sets Type. Members a constructor does not set keep their defaults; for
	/// example, message and progress arguments have null Providers and the default ControlType.
	/// </summary>
	public class ResultsProviderEventArgs : EventArgs
	{
		/// <summary>
		/// An explicit field rather than an auto-property, so the constructor can assign the
		/// struct's members in place. Through an auto-property it would only modify a returned
		/// copy.
		/// </summary>
		private ResultsProviderMessage message;

		public ResultsProviderEventArgs(ResultsProviderEventType type, ControlType controlType, List<IResultsProvider> providers)
		{
			Providers = providers;
			ControlType = controlType;
			Type = type;
		}

		public ResultsProviderEventArgs(ResultsProviderEventType type, ProviderAction providerAction, List<IResultsProvider> providers)
		{
			Providers = providers;
			ProviderAction = providerAction;
			Type = type;
		}

		/// <summary>
		/// Fills Code, Title, Description, Option and Type; MessageCode stays at its default value.
		/// </summary>
		public ResultsProviderEventArgs(ResultsProviderMessageType messageType,
			ResultsProviderMessageOption messageOption,
			long messageCode,
			string messageTitle,
			string messageDescription)
		{
			Type = ResultsProviderEventType.Message;
			message = new ResultsProviderMessage();
			message.Code = messageCode;
			message.Title = messageTitle;
			message.Description = messageDescription;
			message.Option = messageOption;
			message.Type = messageType;
		}

		public ResultsProviderEventArgs(ResultsProviderMessage message)
		{
			Type = ResultsProviderEventType.Message;
			this.message = message;
		}

		public ResultsProviderEventArgs(ResultsProviderProgress progress)
		{
			Type = ResultsProviderEventType.Progress;
			Progress = progress;
		}

		public ProviderAction ProviderAction
		{
			get;
			set;
		}

		public ControlType ControlType
		{
			get;
			set;
		}

		public List<IResultsProvider> Providers
		{
			get;
			set;
		}

		public ResultsProviderEventType Type
		{
			get;
			set;
		}

		public ResultsProviderProgress Progress
		{
			get;
			set;
		}

		public ResultsProviderMessage Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
			}
		}
	}

	/// <summary>
	/// Counters track how many async operations of each kind are in flight. Subscribers are
	/// notified on the dispatcher thread whenever a ProviderDispatcher exists and the caller is on
	/// another thread.
	/// </summary>
	public static class ResultsProvidersEventsManager
	{
		private static event ResultsProvidersEvent internalProviderEvent;

		/// <summary>
		/// Only events whose ControlType is Async change these counts.
		/// </summary>
		private static Dictionary<ResultsProviderOperationType, int> counters = new Dictionary<ResultsProviderOperationType, int>();
		
		/// <summary>
		/// A missing key is first added as 0 and then incremented, so the first Begin event yields
		/// 1.
		/// </summary>
		private static void IncrementCounter(ResultsProviderOperationType operation)
		{
			if (!counters.ContainsKey(operation))
				counters.Add(operation, 0);
			counters[operation]++;
		}

		/// <summary>
		/// If the key is missing it is only added as 0, so an End before any Begin leaves 0.
		/// Otherwise it decrements, which can go below 0; for example Begin, End, End gives 1, 0,
		/// -1.
		/// </summary>
		private static void DecrementCounter(ResultsProviderOperationType operation)
		{
			if (!counters.ContainsKey(operation))
				counters.Add(operation, 0);
			else
				counters[operation]--;
		}

		/// <summary>
		/// Outside code can subscribe and unsubscribe, but only RaiseResultsProviderEvent invokes
		/// the private event.
		/// </summary>
		public static event ResultsProvidersEvent ProviderEvent
		{
			add
			{
				internalProviderEvent += value;
			}

			remove
			{
				internalProviderEvent -= value;
			}
		}

		public static void RaiseResultsProviderEvent(ResultsProviderEventArgs args)
		{
			// Sync Begin/End events bypass the counters and go straight to subscribers.
			if (args.ControlType == ControlType.Async)
			{
				if (args.Type == ResultsProviderEventType.BeginSequence)
					IncrementCounter(ResultsProviderOperationType.Sequence);
				if (args.Type == ResultsProviderEventType.EndSequence)
					DecrementCounter(ResultsProviderOperationType.Sequence);

				if (args.Type == ResultsProviderEventType.BeginGet)
					IncrementCounter(ResultsProviderOperationType.Get);
				if (args.Type == ResultsProviderEventType.EndGet)
					DecrementCounter(ResultsProviderOperationType.Get);

				if (args.Type == ResultsProviderEventType.BeginUpdate)
					IncrementCounter(ResultsProviderOperationType.Update);
				if (args.Type == ResultsProviderEventType.EndUpdate)
					DecrementCounter(ResultsProviderOperationType.Update);

				if (args.Type == ResultsProviderEventType.BeginLoad)
					IncrementCounter(ResultsProviderOperationType.Load);
				if (args.Type == ResultsProviderEventType.EndLoad)
					DecrementCounter(ResultsProviderOperationType.Load);

				if (args.Type == ResultsProviderEventType.BeginQuery)
					IncrementCounter(ResultsProviderOperationType.Query);
				if (args.Type == ResultsProviderEventType.EndQuery)
					DecrementCounter(ResultsProviderOperationType.Query);

				if (args.Type == ResultsProviderEventType.BeginAction)
					IncrementCounter(ResultsProviderOperationType.Action);
				if (args.Type == ResultsProviderEventType.EndAction)
					DecrementCounter(ResultsProviderOperationType.Action);
				
			}

			if (internalProviderEvent != null)
			{
				// With no dispatcher, or when already on its thread, handlers run synchronously on
				// the caller's thread.
				if (ProviderDispatcher.Current != null)
					if (!ProviderDispatcher.Current.CheckAccess())
					{
						// The call is queued at Normal priority, and the method returns without
						// waiting, so handlers see the arguments later on the dispatcher thread.
						ProviderDispatcher.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)(() => internalProviderEvent(null, args)));
						return;
					}
				internalProviderEvent(null, args);
			}
		}

		/// <summary>
		/// Returns the number of async Begin events minus End events for that operation, or 0 for
		/// an operation never seen.
		/// </summary>
		public static int GetAsyncOperationCounter(ResultsProviderOperationType eventType)
		{
			if (counters.ContainsKey(eventType))
				return counters[eventType];
			else
				return 0;
		}
	}


	/// <summary>
	/// Carries the provider that produced the error, readable through Provider.
	/// </summary>
	public class ResultsProviderException : System.Exception
	{
		private IResultsProvider provider;

		public IResultsProvider Provider
		{
			get
			{
				return provider;
			}
		}

		public ResultsProviderException(IResultsProvider provider, string message)
			: base(message)
		{
			this.provider = provider;
		}
	}


	public class ProvidersManagerEventArgs : EventArgs
	{
		public ProvidersManagerEventArgs(IResultsProvider provider)
		{
			Provider = provider;
		}

		public IResultsProvider Provider
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Holds a static, lazily created list of providers and raises events with a null sender on
	/// registration changes.
	/// </summary>
	public class ResultsProvidersManager
	{
		public static event ProviderRegistered ProviderRegistered;
		
		public static event ProviderUnRegistered ProviderUnRegistered;

		private static List<IResultsProvider> providers;
		
		/// <summary>
		/// Three checks each throw the same ArgumentException: the same instance, an equal GUID, or
		/// an equal Name (string equality). The event is raised only after the add succeeds.
		/// </summary>
		public static void Register(IResultsProvider provider)
		{
			if (providers == null)
				providers = new List<IResultsProvider>();

			if (providers.Contains(provider))
				throw new ArgumentException("Provider already registered.");
			if (providers.Find(p => p.GUID == provider.GUID) != null)
				throw new ArgumentException("Provider already registered.");
			if (providers.Find(p => p.Name == provider.Name) != null)
				throw new ArgumentException("Provider already registered.");

			providers.Add(provider);

			if (ProviderRegistered != null)
				ProviderRegistered(null, new ProvidersManagerEventArgs(provider));
		}

		/// <summary>
		/// Raises ProviderUnRegistered even if the provider was not in the list; raises nothing if
		/// the list was never created.
		/// </summary>
		public static void UnRegister(IResultsProvider provider)
		{
			if (providers == null)
				return;

			if (providers.Contains(provider))
				providers.Remove(provider);

			if (ProviderUnRegistered != null)
				ProviderUnRegistered(null, new ProvidersManagerEventArgs(provider));
		}

		/// <summary>
		/// Returns the live list rather than a copy, so adding to it directly skips the duplicate
		/// checks and the registration event.
		/// </summary>
		public static List<IResultsProvider> Providers
		{
			get
			{
				if (providers == null)
					providers = new List<IResultsProvider>();

				return providers;
			}
		}

	}
}
