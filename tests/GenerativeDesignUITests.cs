// Part 022: the studies panel, started as the visual-programming host starts it (its view extension, loaded when the
// editor is shown); its WPF view cannot load under Mono, so the view models are followed without it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dynamo.Applications;
using GenerativeDesign.Dynamo.Interfaces.Validation;
using GenerativeDesign.Dynamo.PackAndGo.Studies;
using GenerativeDesign.Dynamo.UI;
using GenerativeDesign.Dynamo.UI.Messaging;
using GenerativeDesign.Dynamo.UI.Messaging.Notifications;
using GenerativeDesign.Dynamo.UI.ViewModels;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the visual-programming editor through journal data instead of its window, then
    /// follows the studies panel's view models.
    /// </summary>
    public class GenerativeDesignUITests
    {
        /// <summary>
        /// Takes an even-length list of alternating keys and values, builds the journal from it,
        /// runs the command and requires Succeeded.
        /// </summary>
        private static void Journal(params string[] keysAndValues)
        {
            var journal = new Dictionary<string, string>();
            for (int i = 0; i < keysAndValues.Length; i += 2) journal[keysAndValues[i]] = keysAndValues[i + 1];
            Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, new DynamoRevit().ExecuteCommand(new DynamoRevitCommandData { JournalData = journal }));
        }

        [Fact]
        public void PanelStartsWithTheEditorAndExportsOnlyAnEvaluatedStudyWithoutIssues()
        {
            var folder = new StudyFolder();
            // The first journal opens the graph with the UI shown, which is what loads the
            // generative design view extension.
            Journal(DynamoRevit.dynModelShutDown, "true", DynamoRevit.dynShowUI, "true", DynamoRevit.dynPath, folder.Graph);
            // Single() requires exactly one such extension to have been loaded.
            var extension = DynamoRevit.ViewExtensions.OfType<GenerativeDesignViewExtension>().Single();
            var panel = extension.MainViewModel;
            Assert.Equal(folder.Graph, extension.StudiesManager.GetCurrentStudy().File.FullName);
            // Before any run, the panel asks for the graph to be executed and export is
            // unavailable.
            Assert.True(panel.RequiresGraphExecution);
            Assert.False(panel.ExportStudyCommand.CanExecute());

            // A run evaluates the graph: its two custom nodes are not loaded in this session.
            Journal(DynamoRevit.dynPath, folder.Graph, DynamoRevit.dynPathCheckExisting, "true", DynamoRevit.dynPathExecute, "true");
            Assert.False(panel.RequiresGraphExecution);
            // The two unloaded custom nodes, Double and Half, each become an issue. The names are
            // sorted so the order of issues does not matter.
            Assert.Equal(new[] { "Double", "Half" }, panel.IssuesViewModel.Issues.Cast<NodeEvaluationResult>().Select(i => i.Name).OrderBy(n => n));
            Assert.Equal(2, panel.IssuesCount);
            Assert.False(extension.StudiesManager.GetCurrentStudy().Info.Validated);
            Assert.False(panel.ExportStudyCommand.CanExecute());

            var model = DynamoRevit.RevitDynamoModel;
            // Registering the custom nodes from both study folders and running again clears every
            // issue and marks the study validated.
            model.CustomNodeManager.AddUninitializedCustomNodesInPath(folder.PackagesFolder, false);
            model.CustomNodeManager.AddUninitializedCustomNodesInPath(folder.DefinitionsFolder, false);
            Journal(DynamoRevit.dynPath, folder.Graph, DynamoRevit.dynPathCheckExisting, "true", DynamoRevit.dynPathExecute, "true");
            Assert.Empty(panel.IssuesViewModel.Issues);
            Assert.True(extension.StudiesManager.GetCurrentStudy().Info.Validated);

            // Under Mono the folder's access rules cannot be read, so the command stays disabled; its action runs.
            panel.ExportStudyCommand.Execute();
            Assert.Equal(ExportStatus.Completed, panel.ExportStatus);
            Assert.True(panel.IsValidStudy);
            // Export writes the study info file into a Tower_Dependencies folder next to the
            // graph.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(folder.Graph), "Tower_Dependencies", Study.InfoFileName)));
            // Resetting the export returns its status to null.
            panel.ResetExportCommand.Execute();
            Assert.Null(panel.ExportStatus);
            // The final journal shuts the model down at the end of the test.
            Journal(DynamoRevit.dynModelShutDown, "true");
        }

        [Fact]
        public void IssueNotificationsAddAndRemoveIssues()
        {
            var notifier = NotificationService.Instance;
            // The view model is built on the shared NotificationService.Instance, so notifications
            // sent to that instance are what change its issues.
            using (var issues = new IssuesViewModel(notifier, new ThreadDispatcher()))
            {
                notifier.Send(EvaluationResultAddedNotification.ByNodeEvaluationResult(PropertyEnum.ExportNodesInErrorState, "n1", "Wall"));
                // A second add with the same node and status does not add a second issue, and one
                // remove with the same values empties the list.
                notifier.Send(EvaluationResultAddedNotification.ByNodeEvaluationResult(PropertyEnum.ExportNodesInErrorState, "n1", "Wall"));
                Assert.Single(issues.Issues);
                notifier.Send(EvaluationResultRemovedNotification.ByNodeEvaluationResult(PropertyEnum.ExportNodesInErrorState, "n1", "Wall"));
                Assert.Empty(issues.Issues);

                // No inputs is one graph issue, which an input found clears and the input's removal brings back.
                notifier.Send(new EvaluationResultAddedNotification(new GraphEvaluationResult(PropertyEnum.InputEvaluation)));
                // The no-inputs graph issue is also held once, however often it is added.
                notifier.Send(new EvaluationResultAddedNotification(new GraphEvaluationResult(PropertyEnum.InputEvaluation)));
                Assert.Single(issues.Issues);
                notifier.Send(EvaluationResultAddedNotification.ByNodeEvaluationResult(PropertyEnum.InputEvaluation, "i1", "Width"));
                Assert.Empty(issues.Issues);
                // Removing node i1 from the graph brings back the single InputEvaluation graph
                // issue.
                notifier.Send(new NodeRemovedFromGraphNotification("i1"));
                Assert.Equal(PropertyEnum.InputEvaluation, Assert.IsType<GraphEvaluationResult>(Assert.Single(issues.Issues)).Status);
            }
        }
    }
}
