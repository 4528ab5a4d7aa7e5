/*
 * Keeps an observable list of validation results for display and updates it from notifications
 * about evaluations, node removals and node renames. Node results with input or output status are
 * not listed; their node ids go into two sets instead. The graph-level result for a status is
 * removed when the first such node appears and added back when the last one is removed.
 * Duplicate-name results are replaced per name and status, and graph results are kept at most one
 * per status. Every change to the list is passed on through IssuesUpdated, and Dispose detaches
 * the subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using GenerativeDesign.Dynamo.Interfaces.Dispatcher;
using GenerativeDesign.Dynamo.Interfaces.Validation;
using GenerativeDesign.Dynamo.UI.Messaging;
using GenerativeDesign.Dynamo.UI.Messaging.Notifications;

namespace GenerativeDesign.Dynamo.UI.ViewModels
{
    public sealed class IssuesViewModel : PropertyChangeNotification, IDisposable
    {
        private bool colorNodesByApplication;
        private bool suggestMissingNodes;
        private ObservableCollection<IEvaluationResult> issues;
        private readonly INotificationService notifier;
        private readonly IThreadDispatcher dispatcher;

        public bool ColorNodesByApplication
        {
            get => colorNodesByApplication;
            set => Set(ref colorNodesByApplication, value, nameof(ColorNodesByApplication));
        }

        public bool SuggestMissingNodes
        {
            get => suggestMissingNodes;
            set => Set(ref suggestMissingNodes, value, nameof(SuggestMissingNodes));
        }

        public ObservableCollection<IEvaluationResult> Issues
        {
            get => issues;
            set => Set(ref issues, value, nameof(Issues));
        }

        public ICommand SelectIssueNodeCommand { get; set; }

        /// <summary>
        /// Ids of nodes that reported input or output evaluation; these sets decide when the
        /// matching graph-level result must come back.
        /// </summary>
        private readonly HashSet<string> inputs = new HashSet<string>();
        private readonly HashSet<string> outputs = new HashSet<string>();

        public IssuesViewModel(INotificationService notifier, IThreadDispatcher dispatcher)
        {
            this.notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            // Issues must be assigned before RegisterEvents runs, because that call attaches to
            // this collection's CollectionChanged.
            Issues = new ObservableCollection<IEvaluationResult>();

            RegisterNotifications();
            InitializeCommands();
            RegisterEvents();
        }

        /// <summary>
        /// Also empties the id sets, so that a later node removal does not count ids from before
        /// the reset; subscriptions stay in place.
        /// </summary>
        public void Reset()
        {
            Issues.Clear();
            inputs.Clear();
            outputs.Clear();
        }

        private void RegisterNotifications()
        {
            notifier.Subscribe<EvaluationResultAddedNotification>(OnEvaluationAdded);
            notifier.Subscribe<EvaluationResultRemovedNotification>(OnEvaluationRemoved);
            notifier.Subscribe<NodeRemovedFromGraphNotification>(OnNodeRemovedFromGraph);
            notifier.Subscribe<NodeRenamedGraphNotification>(OnNodeRenamed);
        }

        private void UnregisterNotifications()
        {
            notifier.Unsubscribe<EvaluationResultAddedNotification>(OnEvaluationAdded);
            notifier.Unsubscribe<EvaluationResultRemovedNotification>(OnEvaluationRemoved);
            notifier.Unsubscribe<NodeRemovedFromGraphNotification>(OnNodeRemovedFromGraph);
            notifier.Unsubscribe<NodeRenamedGraphNotification>(OnNodeRenamed);
        }

        private void OnNodeRenamed(NodeRenamedGraphNotification obj)
        {
            // Ids are matched ignoring case here; ToList fixes the matches before the names are
            // changed.
            var nodes = Issues.OfType<NodeEvaluationResult>().Where(n => n.Id.Equals(obj.Id, StringComparison.InvariantCultureIgnoreCase)).ToList();

            if (nodes.Count == 0)
                return;

            foreach (var node in nodes)
            {
                node.Name = obj.Name;
            }

            // Changing a result's Name does not alter the collection, so no CollectionChanged
            // fires; raising a change for Issues signals listeners instead.
            RaisePropertyChanged(nameof(Issues));
        }

        private void OnNodeRemovedFromGraph(NodeRemovedFromGraphNotification obj)
        {
            // Because of the else-if, an id found in both sets is handled only as an input.
            if (inputs.Contains(obj.Id))
            {
                OnInputNodeRemoved(obj.Id);
            }
            else if (outputs.Contains(obj.Id))
            {
                OnOutputNodeRemoved(obj.Id);
            }

            // ToList copies the matches first, since removing from Issues while enumerating it
            // would throw.
            foreach (var node in Issues.OfType<NodeEvaluationResult>().Where(x => x.Id.Equals(obj.Id)).ToList())
            {
                Issues.Remove(node);
            }
        }

        private void OnEvaluationAdded(EvaluationResultAddedNotification obj)
        {
            switch (obj.Result)
            {
                // Node, duplicate-name and graph results get their own handling; any other result
                // type is added directly, without a duplicate check.
                case NodeEvaluationResult nodeResult:
                    OnNodeEvaluationAdded(nodeResult);
                    break;

                case DuplicateNameNodeEvaluationResult nodeResult:
                    OnDuplicateNameNodeAdded(nodeResult);
                    break;

                case GraphEvaluationResult graphResult:
                    OnGraphEvaluationResultAdded(graphResult);
                    break;

                default:
                    Issues.Add(obj.Result);
                    break;
            }
        }

        private void OnEvaluationRemoved(EvaluationResultRemovedNotification obj)
        {
            switch (obj.Result)
            {
                case NodeEvaluationResult nodeResult:
                    OnNodeEvaluationRemoved(nodeResult);
                    break;

                case DuplicateNameNodeEvaluationResult nodeResult:
                    OnDuplicateNameNodeRemoved(nodeResult);
                    break;

                // Graph results have no case here, so they fall to this branch and are removed by
                // the collection's own equality.
                default:
                    Issues.Remove(obj.Result);
                    break;
            }
        }

        private void OnGraphEvaluationResultAdded(GraphEvaluationResult graphResult)
        {
            // Keeps at most one graph result per status; if one already exists, the new one is
            // dropped.
            if (!issues.OfType<GraphEvaluationResult>().Any(g => g.Status == graphResult.Status))
            {
                Issues.Add(graphResult);
            }
        }

        private void OnGraphEvaluationResultRemoved(GraphEvaluationResult graphResult)
        {
            var result = Issues.OfType<GraphEvaluationResult>().FirstOrDefault(g => g.Status == graphResult.Status);
            if (result != null)
            {
                Issues.Remove(result);
            }
        }

        private void OnNodeEvaluationAdded(NodeEvaluationResult result)
        {
            // Input and output results are never listed: the node id is recorded and the graph
            // result of that status is withdrawn. For example, a first input node A gives inputs =
            // {A} and removes the InputEvaluation graph result.
            if (result.Status == PropertyEnum.InputEvaluation || result.Status == PropertyEnum.OutputEvaluation)
            {
                if (result.Status == PropertyEnum.InputEvaluation)
                {
                    inputs.Add(result.Id);
                }
                else if (result.Status == PropertyEnum.OutputEvaluation)
                {
                    outputs.Add(result.Id);
                }

                OnGraphEvaluationResultRemoved(new GraphEvaluationResult(result.Status));
                return;
            }

            // All other node results are added through the dispatcher and skipped if the list
            // already contains an equal one.
            dispatcher.Execute(() =>
            {
                if (!Issues.Contains(result))
                {
                    Issues.Add(result);
                }
            });
        }

        private void OnNodeEvaluationRemoved(NodeEvaluationResult result)
        {
            // Input and output results were never added to Issues, so removing one only updates
            // the id set.
            if (result.Status == PropertyEnum.InputEvaluation)
            {
                OnInputNodeRemoved(result.Id);
                return;
            }
            if (result.Status == PropertyEnum.OutputEvaluation)
            {
                OnOutputNodeRemoved(result.Id);
                return;
            }

            dispatcher.Execute(() =>
            {
                Issues.Remove(result);
            });
        }

        private void OnDuplicateNameNodeAdded(DuplicateNameNodeEvaluationResult result)
        {
            // Matches on Name and Status, so each pair keeps a single entry, with the newest one
            // placed at the end.
            var duplicate = Issues.OfType<DuplicateNameNodeEvaluationResult>().FirstOrDefault(d => d.Name.Equals(result.Name) && d.Status == result.Status);
            if (duplicate != null) Issues.Remove(duplicate);

            Issues.Add(result);
        }

        private void OnDuplicateNameNodeRemoved(DuplicateNameNodeEvaluationResult result)
        {
            var duplicate = Issues.OfType<DuplicateNameNodeEvaluationResult>().FirstOrDefault(d => d.Name.Equals(result.Name) && d.Status == result.Status);
            if (duplicate != null) Issues.Remove(duplicate);
        }

        private void OnOutputNodeRemoved(string id)
        {
            outputs.Remove(id);

            // For example, with outputs {A, B}, removing A leaves one id and nothing happens;
            // removing B empties the set and adds the OutputEvaluation graph result, unless one
            // with that status is already listed.
            if (outputs.Count <= 0)
            {
                OnGraphEvaluationResultAdded(new GraphEvaluationResult(PropertyEnum.OutputEvaluation));
            }
        }

        private void OnInputNodeRemoved(string id)
        {
            inputs.Remove(id);

            if (inputs.Count <= 0)
            {
                OnGraphEvaluationResultAdded(new GraphEvaluationResult(PropertyEnum.InputEvaluation));
            }
        }

        private void InitializeCommands()
        {
            // The command parameter is the node id, which is forwarded as a
            // SelectGraphNodeNotification.
            SelectIssueNodeCommand = new DelegateCommand<string>(SelectIssueNodeCommandExecute);
        }

        private void SelectIssueNodeCommandExecute(string nodeId)
        {
            notifier.Send(new SelectGraphNodeNotification(nodeId));
        }

        /// <summary>
        /// This is a settable delegate property, not an event, so assigning it replaces any handler
        /// set before.
        /// </summary>
        public NotifyCollectionChangedEventHandler IssuesUpdated { get; set; }

        private void OnIssuesUpdated(NotifyCollectionChangedEventArgs args)
        {
            IssuesUpdated?.Invoke(this, args);
        }

        private void RegisterEvents()
        {
            Issues.CollectionChanged += OnIssuesCollectionChanged;
        }

        private void OnIssuesCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            OnIssuesUpdated(args);
        }

        public void Dispose()
        {
            // Undoes RegisterEvents and RegisterNotifications.
            Issues.CollectionChanged -= OnIssuesCollectionChanged;
            UnregisterNotifications();
        }
    }
}
