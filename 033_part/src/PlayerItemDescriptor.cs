/// <summary>
/// Describes one request queued on the host: which graph to use, given as a path or as its text,
/// the requested action held as a status, and the options parsed from the client's message by
/// PlayerServer. Each WaitFor status is followed in the enum by its active counterpart.
/// </summary>
public class PlayerItemDescriptor
    {

        /// <summary>
        /// Because aliases share values, an alias always compares equal to its base member, e.g.
        /// Scheduled == WaitForRun and InProgress == Running.
        /// </summary>
        public enum ProcessingStatus
        {
            None,
            WaitForRun,
            Running,
            WaitForEdit,
            Editing,
            WaitForNodesInfo,
            NodesInfoRetrieving,
            WaitForNodeExecution,
            NodeExecuting,
            WaitForClean,
            Cleaning,
            WaitForSave,
            Saving,
            // the same states under the names that the player add-ins use
            Run = WaitForRun, RunCompleted = Running, OpenEditor = WaitForEdit, EditorOpened = Editing,
            CommandToExtractNodeInfo = WaitForNodesInfo, CommandExtractNodeInfo = NodesInfoRetrieving,
            CommandToExecuteNode = WaitForNodeExecution, CommandExecutedNode = NodeExecuting,
            CommandToClear = WaitForClean, CommandCleared = Cleaning, CommandToSave = WaitForSave, CommandSaved = Saving,
            InProgress = Running, InProgressDynamoStarting = Editing, InProgressDynamoLoadingGraph = NodesInfoRetrieving,
            InProgressDynamoEvaluating = NodeExecuting, InProgressDynamoRefreshingLoadNode = Cleaning, InProgressRefreshingLoadNode = Saving,
            Scheduled = WaitForRun, ScheduledDynamoStarting = WaitForEdit, ScheduledDynamoWaitingLoad = WaitForNodesInfo,
            ScheduledDynamoWaitingForGraphsDynamoToFinish = WaitForNodeExecution
        };

        public enum RunningEngine
        {
            Dynamo
        }

        public PlayerItemDescriptor()
        {
            // A new item starts with no action and every option off; Engine keeps its default,
            // Dynamo, the only member.
            Status = ProcessingStatus.None;
            ReprocessNeeded = false;
            IgnoreInputs = false;
            IncludeGraphInResult = false;
            DbModeOnly = false;
        }

        public string Id { get; set; }
        public string Path { get; set; }
        public string FileContents { get; set; }
        public string ProcessingResult { get; set; }
        public ProcessingStatus Status { get; set; }
        public RunningEngine Engine { get; set; }
        /// <summary>
        /// Set only for executenode requests, which are dropped without it.
        /// </summary>
        public string NodeToExecuteId { get; set; }
        public string NodeDetails { get; set; }

        /// <summary>
        /// In PlayerServer only play requests set this to true.
        /// </summary>
        public bool ReprocessNeeded { get; set; }
        public string DependencyPath { get; set; }
        public bool IgnoreInputs { get; set; }
        public bool IncludeGraphInResult { get; set; }
        public bool DbModeOnly { get; set; }

    }
