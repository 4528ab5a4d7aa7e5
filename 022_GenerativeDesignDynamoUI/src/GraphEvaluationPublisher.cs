/*
 * Follows the home workspace of a Dynamo model and, after each completed run, checks its nodes. It
 * sends notifications only for the findings that changed since the previous run. The constructor
 * hooks WorkspaceAdded and adopts the current workspace at once; each adopted workspace clears the
 * published findings and is announced as needing a run. After a run, Evaluate builds the new
 * findings and compares them with the published ones, and the publisher sends removals, then
 * additions, then a cleared needs-run flag. Dispose detaches both handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreNodeModels;
using CoreNodeModels.Input;
using Dynamo.Core;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Nodes.CustomNodes;
using Dynamo.Graph.Workspaces;
using Dynamo.Models;
using GenerativeDesign.Dynamo.Interfaces.Validation;
using GenerativeDesign.Dynamo.UI.Messaging;
using GenerativeDesign.Dynamo.UI.Messaging.Notifications;

namespace GenerativeDesign.Dynamo.UI
{
    /// <summary>
    /// Checks the current graph's nodes after each run and sends what changed since the last check: a finding
    /// added or removed, and whether the graph needs a run. An opened graph needs a run before it is checked.
    /// </summary>
    public class GraphEvaluationPublisher : IDisposable
    {
        private readonly DynamoModel model;
        private readonly INotificationService notifier;
        private List<IEvaluationResult> published = new List<IEvaluationResult>();
        private HomeWorkspaceModel workspace;

        public GraphEvaluationPublisher(DynamoModel model, INotificationService notifier)
        {
            this.model = model ?? throw new ArgumentNullException(nameof(model));
            this.notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
            model.WorkspaceAdded += OnWorkspaceAdded;
            // The workspace already open raises no WorkspaceAdded, so it is adopted here.
            OnWorkspaceAdded(model.CurrentWorkspace);
        }

        private void OnWorkspaceAdded(WorkspaceModel added)
        {
            // Any other kind of workspace is ignored, and the tracked one stays.
            if (!(added is HomeWorkspaceModel home))
            {
                return;
            }
            if (workspace != null)
            {
                // Detaching first keeps runs of the previous workspace from being diffed against
                // the new one.
                workspace.EvaluationCompleted -= OnEvaluationCompleted;
            }
            workspace = home;
            workspace.EvaluationCompleted += OnEvaluationCompleted;
            // An empty list makes the first run after a switch send every finding as added.
            published = new List<IEvaluationResult>();
            notifier.Send(new GraphNeedsEvaluationNotification(true));
        }

        private void OnEvaluationCompleted(object sender, EventArgs e)
        {
            var results = Evaluate(workspace, model.CustomNodeManager);
            // Removals go out before additions, and published takes the new list only after both.
            foreach (var removed in published.Where(p => !results.Any(r => Same(r, p))).ToList())
            {
                notifier.Send(new EvaluationResultRemovedNotification(removed));
            }
            foreach (var added in results.Where(r => !published.Any(p => Same(r, p))))
            {
                notifier.Send(new EvaluationResultAddedNotification(added));
            }
            published = results;
            notifier.Send(new GraphNeedsEvaluationNotification(false));
        }

        private static bool Same(IEvaluationResult a, IEvaluationResult b)
        {
            // Duplicate-name findings carry only a status and a name, so two of them match on
            // those; every other finding uses its own Equals.
            return a is DuplicateNameNodeEvaluationResult da && b is DuplicateNameNodeEvaluationResult db
                ? da.Status == db.Status && da.Name == db.Name
                : a.Equals(b);
        }

        /// <summary>
        /// The checks that the stand-in's nodes can express: inputs and outputs (or their absence), unresolved
        /// nodes and custom nodes, nodes in error, duplicate input, output and file names, slider steps.
        /// </summary>
        public static List<IEvaluationResult> Evaluate(WorkspaceModel workspace, CustomNodeManager customNodeManager)
        {
            var results = new List<IEvaluationResult>();
            var nodes = workspace.Nodes.ToList();
            // An input must be an input node that is also set as input; outputs need only the
            // output flag.
            var inputs = nodes.Where(n => n.IsInputNode && n.IsSetAsInput).ToList();
            var outputs = nodes.Where(n => n.IsSetAsOutput).ToList();

            results.AddRange(inputs.Select(n => Result(PropertyEnum.InputEvaluation, n)));
            results.AddRange(outputs.Select(n => Result(PropertyEnum.OutputEvaluation, n)));
            // A graph with no inputs, or no outputs, gets one graph-wide finding for each.
            if (inputs.Count == 0) results.Add(new GraphEvaluationResult(PropertyEnum.InputEvaluation));
            if (outputs.Count == 0) results.Add(new GraphEvaluationResult(PropertyEnum.OutputEvaluation));

            foreach (var node in nodes)
            {
                // The else-if chain gives a node at most one of these findings, in this priority,
                // so an unresolved DummyNode that is also in error is reported only as unresolved.
                if (node is DummyNode)
                    results.Add(Result(PropertyEnum.ExportUnresolvedNodes, node));
                else if (node is Function function && (function.Definition == null || !customNodeManager.Definitions.ContainsKey(function.Definition)))
                    results.Add(Result(PropertyEnum.ExportUnresolvedCustomNodes, node));
                else if (node.State != ElementState.Active)
                    results.Add(Result(PropertyEnum.ExportNodesInErrorState, node));

                // Checked apart from the chain, so a node can carry both a slider finding and one
                // above. Because && binds tighter than ||, each slider type is tested against its
                // own Step, and a step of 0 or less is reported.
                if (node.IsSetAsInput && (node is DoubleSlider d && d.Step <= 0 || node is IntegerSlider i && i.Step <= 0 || node is IntegerSlider64Bit l && l.Step <= 0))
                    results.Add(Result(PropertyEnum.ExportStepSizeValues, node));
            }

            results.AddRange(Duplicates(inputs, PropertyEnum.DuplicateInputs));
            results.AddRange(Duplicates(outputs, PropertyEnum.DuplicateOutputs));
            // File name nodes are checked for duplicates among all nodes, not just among inputs.
            results.AddRange(Duplicates(nodes.OfType<Filename>(), PropertyEnum.DuplicateFileReferenceNames));
            return results;
        }

        private static NodeEvaluationResult Result(PropertyEnum status, NodeModel node)
        {
            return new NodeEvaluationResult(status, node.GUID.ToString(), node.Name);
        }

        private static IEnumerable<IEvaluationResult> Duplicates(IEnumerable<NodeModel> nodes, PropertyEnum status)
        {
            // A null name counts as "", and each name shared by two or more nodes gives a single
            // finding; three inputs named "Width" give one finding for "Width".
            return nodes.GroupBy(n => n.Name ?? "").Where(g => g.Count() > 1).Select(g => new DuplicateNameNodeEvaluationResult(status, g.Key));
        }

        public void Dispose()
        {
            model.WorkspaceAdded -= OnWorkspaceAdded;
            if (workspace != null)
            {
                workspace.EvaluationCompleted -= OnEvaluationCompleted;
            }
        }
    }
}
