/*
 * Runs Dynamo graphs headlessly for a service. Init preloads the geometry libraries, starts one
 * shared DynamoModel and opens a single-slot semaphore, and ExecuteGraph then takes that slot for
 * each request. A request is opened into the model only when it differs from the graph kept in
 * _currentGraph, or after enough reuses. Its input values are then written onto slider and boolean
 * nodes, the model runs with a five-minute limit, and values and tessellated geometry are read
 * back from nodes marked as outputs or shown. Because the graph parameter is dynamic, each helper
 * overload is chosen at run time from whether the request is a JObject or a Graph. A timeout or
 * evaluation failure shuts the model down and calls Init again, whose final release frees the
 * slot; other failures release it directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.DesignScript.Interfaces;
using Autodesk.GenerativeDesign.Utilities;
using CoreNodeModels.Input;
using Dynamo.Applications;
using Dynamo.Configuration;
using Dynamo.Extensions;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Nodes.CustomNodes;
using Dynamo.Graph.Workspaces;
using Dynamo.Interfaces;
using Dynamo.Models;
using Dynamo.PackageManager;
using Dynamo.Scheduler;
using Dynamo.ViewModels;
using Dynamo.Visualization;
using DynamoInstallDetective;
using DynamoShapeManager;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using ProtoCore.Mirror;
using SIO = global::System.IO;
using IO.Swagger.Models;

namespace RestDynamoCore.Services
{
    /// <summary>
    /// Holds per-instance run state (semaphore, reuse counter, dependency path), while the model
    /// and the last opened graph are static, so every instance shares those two.
    /// </summary>
    public class DynamoRunnerService : IDynamoRunnerService
    {
        // members
        private readonly ILogger _logger;

        /// <summary>
        /// Created by Init and replaced wholesale by RecycleDynamoModel; every helper below reads
        /// it, so none of them may run before Init.
        /// </summary>
        private static DynamoModel _model;

        /// <summary>
        /// Counts consecutive requests served without reopening the file; OpenGraphFromRequest
        /// resets it to 0 on each open.
        /// </summary>
        private int _runCount;
        /// <summary>
        /// Set by the first ExecuteGraph call that finds it empty and not changed afterwards; Init
        /// reloads dependencies from it when the model is rebuilt.
        /// </summary>
        private string _dependencyPath;
        private bool _isIntialized;
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Holds either a JObject or a Graph, whichever form the last opened request had; null
        /// forces the next request to be opened.
        /// </summary>
        private static object _currentGraph;

        // constructor
        public DynamoRunnerService(ILogger<DynamoRunnerService> logger)
        {
            _logger = logger;
            // Starts with count 0 and maximum 1: ExecuteGraph reports busy until Init releases it,
            // and a release while the count is already 1 would throw SemaphoreFullException.
            _semaphore = new SemaphoreSlim(0, 1);
        }
        
        // public methods
        public void Init()
        {
            _logger.LogInformation("DynamoService initializing...");
            // Grab Paths to needed libraries
            var geometryFactoryPath = string.Empty;
            var preloaderLocation = string.Empty;

            var registryPackageCode = Registry.RevitPackageCode;
            // Picks the product folder under Program Files: either the preview folder name or
            // "Revit " followed by the release year.
            var revitProgramDirectory = Registry.IsPreview
                ? "Revit Preview Release"
                : $"Revit {Registry.ReleaseYear}";

            var autodeskAppPath = SIO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                "Autodesk",
                revitProgramDirectory);

            // Fills the two ref strings only when an installed product is found, so an empty
            // preloaderLocation afterwards means nothing was located.
            PreloadAsmFromRevit(registryPackageCode, autodeskAppPath, ref preloaderLocation, ref geometryFactoryPath);
            if (preloaderLocation == string.Empty)
            {
                // Fallback search for the geometry libraries when the Revit lookup found nothing.
                StartupUtils.PreloadShapeManager(ref geometryFactoryPath, ref preloaderLocation);
            }

            var thisAssemblyPath = SIO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The package manager assembly is loaded from this assembly's folder and its extension
            // created by type name, so the file must sit beside the service binary.
            var assem = Assembly.LoadFrom(SIO.Path.Combine(thisAssemblyPath, "DynamoPackages.dll"));
            IExtension pkgManagerExtension = assem.CreateInstance("Dynamo.PackageManager.PackageManagerExtension") as IExtension;

            // Starts empty; LoadDynamoModelDependencies later adds the Packages folder of the
            // dependency path to the model's custom package folders.
            var dynamoPackageFolders = new List<string>();
            // Headless, test mode, synchronous task processing and no update manager, with the
            // package manager as the only extension.
            var config = new DynamoModel.DefaultStartConfiguration
            {
                GeometryFactoryPath = geometryFactoryPath,
                ProcessMode = TaskProcessMode.Synchronous,
                UpdateManager = null,
                StartInTestMode = true,
                IsHeadless = true,
                PathResolver = new PathResolver(preloaderLocation),
                Extensions = new List<IExtension>() { pkgManagerExtension },
                Preferences = new PreferenceSettings
                {
                    CustomPackageFolders = dynamoPackageFolders
                }
            };

            // Init DynamoModel with revit specific configurations
            _model = DynamoModel.Start(config);
            _isIntialized = true;
            _logger.LogInformation("DynamoService is loaded.");
            try
            {
                // On the first Init _dependencyPath is still null and this returns at once; after
                // a recycle it reloads the packages and custom nodes the previous model had.
                LoadDynamoModelDependencies(_dependencyPath);
            }
            finally
            {
                // Runs even when loading dependencies throws, so the slot always opens; this is
                // also what frees the slot ExecuteGraph kept when it called RecycleDynamoModel.
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Executes the graph. Main exposed entry point.
        /// dependencyPath is required for the first invocation of this API for the given
        /// instance.
        /// </summary>
        /// <returns>(bool success, ExecuteResponse response)</returns>
        public (bool, ExecuteResponse) ExecuteGraph(dynamic graph, string dependencyPath = null)
        {
            // if not ready to run return early.
            if (!_semaphore.Wait(0))
            {
                // Wait(0) never blocks: if Init has not released yet or another request is
                // running, the call returns at once with an empty response and true as its first
                // item; a finished run returns false.
                _logger.LogInformation("Service is busy.");
                return (true, new ExecuteResponse());
            }

            // check path param
            if (string.IsNullOrEmpty(_dependencyPath))
            {
                // Stored before loading, so a failed load still pins the service to this path; if
                // the caller passes null the field stays empty and a later call can still set it.
                _dependencyPath = dependencyPath;
                try
                {
                    LoadDynamoModelDependencies(dependencyPath);
                }
                catch (Exception)
                {
                    // Gives the slot back before rethrowing, since no run took place.
                    _semaphore.Release();
                    throw;
                }
                // New dependencies are now loaded, so the next open is forced even for a graph
                // that matches the stored one.
                _currentGraph = null;
            }
            else if(dependencyPath != _dependencyPath)
            {
                // We don't want to change _dependencyPath here, scenario:
                // if we load Graph A with PathX and it fails the loaded dlls will not be unloaded
                // so we can't easily change it after the fact and won't get correct results.
                // AppDomains can be used for full isolation but will be slower. 
                
                _semaphore.Release();
                // Any value other than the stored path lands here, including null from a caller
                // that omits it; the slot was already released just above.
                throw new ApplicationException("DynamoService initialized to different set of dependencies, service needs to restart");
            }
            
            try
            {
                _logger.LogInformation("Start running a graph.");
                // graph is dynamic, so the overloads used inside are bound at run time from its
                // actual type.
                var response = ExecuteGraphImpl(graph);
                // Released only after a successful run; each catch below decides separately
                // whether to release or to recycle.
                _semaphore.Release();
                return (false, response);
            }
            catch (TimeoutException)
            {
                // No release here: RecycleDynamoModel calls Init, whose finally releases the slot
                // this request still holds.
                RecycleDynamoModel();
                throw;
            }
            catch (DynamoExecutionFailure)
            {
                RecycleDynamoModel();
                throw;
            }
            catch (Exception)
            {
                // Covers file open failures, unknown input ids, unparsable values and errors while
                // gathering the response; the model is kept and only the slot is freed.
                _semaphore.Release();
                throw;
            }
        }

        private void LoadDynamoModelDependencies(string dependencyPath)
        {
            // An empty or null path loads nothing, which Init relies on before any request has set
            // _dependencyPath.
            if (string.IsNullOrEmpty(dependencyPath))
            {
                return;
            }
            // Support environment variables in input path
#pragma warning disable CA3004 // review if the code is vulnerable
            dependencyPath = Environment.ExpandEnvironmentVariables(dependencyPath);
#pragma warning restore CA3004 // review if the code is vulnerable

            // load packages
            PackageLoader pkgLoader = GetPackageLoader();
            // After environment variables are expanded (for example "%TEMP%\deps" becomes a full
            // folder path), two optional subfolders are read: Packages and Definitions.
            var packagesDir = SIO.Path.Combine(dependencyPath, "Packages");
            if (SIO.Directory.Exists(packagesDir))
            {
                // Added to the model's preferences before loading, and those same preferences are
                // handed to the loader in the parameters below.
                _model.PreferenceSettings.CustomPackageFolders.Add(packagesDir);
                var loadPkgParam = new LoadPackageParams
                {
                    PathManager = _model.PathManager,
                    Preferences = _model.PreferenceSettings 
                };
                pkgLoader.LoadCustomNodesAndPackages(loadPkgParam, _model.CustomNodeManager);
            }

            var customNodesDir = SIO.Path.Combine(dependencyPath, "Definitions");
            if (SIO.Directory.Exists(customNodesDir))
            {
                // Registers the custom node definitions found in the folder with the model's
                // custom node manager.
                _model.CustomNodeManager.AddUninitializedCustomNodesInPath(customNodesDir, true, false);
            }
        }

        /// <summary>
        /// Order matters: the file must be open before inputs are set by node GUID, and the run
        /// must finish before mirrors are read for the response.
        /// </summary>
        private ExecuteResponse ExecuteGraphImpl(dynamic graph)
        {
            var response = new ExecuteResponse
            {
                Geometry = new List<RawGeometry>(),
                Outputs = new List<InputOutputData>()
            };

            // May reuse the already open workspace instead of reopening it.
            OpenGraphFromRequest(graph);

            SetNodeValuesWithGenerativeDesignInputData(graph);

            // Blocks until evaluation completes, fails or times out.
            ExecuteRunCancelCommand();

            GatherResponseData(graph, response);

            _logger.LogInformation("response complete");
            return response;
        }

        /// <summary>
        /// Called only after a timeout or an evaluation failure, while ExecuteGraph still holds the
        /// slot.
        /// </summary>
        private void RecycleDynamoModel()
        {
            _logger.LogInformation("Restarting DynamoService due to an error or timeout, Begin shutdown...");
            // Shutdown runs on a worker task so the wait below can give up after 60 seconds
            // instead of blocking indefinitely.
            var shutdownTask = Task.Run(() => { _model.ShutDown(true); });
            
            if (shutdownTask.Wait(TimeSpan.FromSeconds(60)))
            {
                _model = null;
                // Clearing the stored graph makes the first request on the new model open its file
                // again.
                _currentGraph = null;
                _logger.LogInformation("DynamoService shutdown complete, reinitialize DynamoService...");
                // Builds a new model and releases the semaphore held by the failed request.
                Init();
            }
            else
            {
                // Shutdown did not finish within 60 seconds; the old model is kept and Init is not
                // called.
                throw new ApplicationException("DynamoService failure, could not reinitialize DynamoService");
            }
        }
        
        private void OpenGraphFromRequest(dynamic graph)
        {
            // Perf observation, running the same file 
            // over and over leaks resources and the model
            // slows down substantially
            // however opening every time is very expensive
            // ~300-500+ milliseconds...reusing the model saves this cost
            var graphChanged = HasGraphChangedBetweenRequests(graph);
            try
            {
                // Trace: an open sets _runCount to 0, each repeat adds 1 until it reaches 201, and
                // the next repeat sees 201 > 200 and reopens, so 201 reuses follow each open.
                if (graphChanged || _runCount > 200)
                {
                    _runCount = 0;

                    var contents = GetFileContents(graph);

                    OpenAndInitializeDynamoFile(contents);
                    // Stored only after the open succeeds, so a failed open leaves the previous
                    // graph as the comparison base.
                    _currentGraph = graph;
                }
                else
                {
                    // Reused model: only the input values applied next will differ from the last
                    // run.
                    _runCount++;
                }
            }
            catch(Exception exc)
            {
                // Every failure while checking or opening is rethrown as DynamoFileOpenFailure
                // carrying the graph's name, so the caller sees which file failed.
                string sourceFileName = GetFileName(graph);
                _logger.LogInformation("Error opening file, Error:" + exc.Message);
                throw new DynamoFileOpenFailure($"{sourceFileName}", exc);
            }
            _logger.LogInformation("loaded file");
        }

        /// <summary>
        /// Cheap checks run first: a null stored graph, a different Uuid, or different node or
        /// connector counts each report a change without a deep compare. Inputs and View are not
        /// compared, since input values are applied on every run and the view is read from the
        /// current request.
        /// </summary>
        private static bool HasGraphChangedBetweenRequests(JObject graph)
        {
            // as yields null when the stored graph is a Graph, so a switch in request form also
            // counts as a change.
            JObject originalGraph = _currentGraph as JObject;

            // _currentGraph is initialized to null, check against null graph
            if (originalGraph == null)
            {
                return true;
            }

            // Check if changed between requests
            if (graph["Uuid"].ToString() != originalGraph["Uuid"].ToString())
            {
                return true;
            }

            // Check if # of nodes have changed
            if (graph["Nodes"].Count() != originalGraph["Nodes"].Count())
            {
                return true;
            }

            // Check if # of connectors have changed
            if (graph["Connectors"].Count() != originalGraph["Connectors"].Count())
            {
                return true;
            }

            // Otherwise, do a deep check on the graphs to see if they differ
            var graphEqualityComparer = new JTokenEqualityComparer();
            // JTokenEqualityComparer compares the token trees by value, so any edited property of
            // a connector or node forces a reopen.
            if (!graphEqualityComparer.Equals(graph["Connectors"],originalGraph["Connectors"]))
            {
                return true;
            }

            if (!graphEqualityComparer.Equals(graph["Nodes"],originalGraph["Nodes"]))
            {
                return true;
            }

            return false;
        }

        private static bool HasGraphChangedBetweenRequests(Graph graph)
        {
            // as yields null when the stored graph is a JObject, which counts as a change.
            Graph originalGraph = _currentGraph as Graph;

            // _currentGraph is initialized to null, check against null graph
            if (originalGraph == null)
            {
                return true;
            }

            // Check if changed between requests
            if (graph.Uuid != originalGraph.Uuid)
            {
                return true;
            }

            // Check if # of nodes have changed
            if (graph.Nodes.Count() != originalGraph.Nodes.Count())
            {
                return true;
            }

            // Check if # of connectors have changed
            if (graph.Connectors.Count() != originalGraph.Connectors.Count())
            {
                return true;
            }

            // Otherwise, do a deep check on the graphs to see if they differ
            if (graph.Connectors != originalGraph.Connectors)
            {
                return true;
            }

            if (graph.Nodes != originalGraph.Nodes)
            {
                return true;
            }

            return false;
        }

        private static string GetFileContents(JObject graph)
        {
            // The whole request, including Inputs and View, is handed to the model as the file
            // text.
            return graph.ToString();
        }

        private static string GetFileContents(Graph graph)
        {
            return graph.ToJson();
        }

        private static string GetFileName(JObject graph)
        {
            return graph["Name"].ToString();
        }

        private static string GetFileName(Graph graph)
        {
            return graph.Name;
        }

        /// <summary>
        /// The same JSON text is used twice: first to open the workspace, then to read view
        /// information that is applied to that opened workspace.
        /// </summary>
        private static void OpenAndInitializeDynamoFile(string filecontents)
        {
            var modelType = _model.GetType();
            // OpenJsonFileFromPath is not public on the model, so it is looked up by reflection;
            // if it is absent, GetMethod returns null, Invoke fails, and OpenGraphFromRequest
            // wraps that as a file open failure.
            var openJsonMethod = modelType.GetMethod("OpenJsonFileFromPath", BindingFlags.Instance | BindingFlags.NonPublic);
            // Arguments follow the method's declared order: the file contents, the placeholder
            // path text, and true.
            openJsonMethod.Invoke(_model, new object[] { filecontents, "NoPathProvided", true });

            ExtraWorkspaceViewInfo workspaceViewInfo =
                WorkspaceViewModel.ExtraWorkspaceViewInfoFromJson(filecontents);
            _model.CurrentWorkspace.UpdateWithExtraWorkspaceViewInfo(workspaceViewInfo);
        }

        private void SetNodeValuesWithGenerativeDesignInputData(JObject graph)
        {
            // Each entry needs an Id holding GUID text and a Value holding text in
            // invariant-culture form.
            var inputs = graph.GetValue("Inputs");

            foreach (var genDesignInput in inputs)
            {
                // new Guid accepts the usual text forms, with or without hyphens; malformed text
                // throws FormatException.
                Guid inputId = new Guid(genDesignInput["Id"].ToString());
                string inputValue = genDesignInput["Value"].ToString();
                SetNodeValue(inputId, inputValue);
            }
            _logger.LogInformation("file inputs set");
        }

        private void SetNodeValuesWithGenerativeDesignInputData(Graph graph)
        {
            var inputs = graph.Inputs;

            foreach (var genDesignInput in inputs)
            {
                Guid inputId = new Guid(genDesignInput.Id);
                string inputValue = genDesignInput.Value;
                SetNodeValue(inputId, inputValue);
            }
            _logger.LogInformation("file inputs set");
        }

        private static void SetNodeValue(Guid inputId, string inputValue)
        {
            // First throws if no node in the open workspace has this GUID, which aborts the
            // request before evaluation.
            var matchingNode = _model.CurrentWorkspace.Nodes.First(n => n.GUID == inputId);
            // Only the four input node types below are written; a matching node of any other type
            // is left untouched without error.
            switch (matchingNode)
            {
                case DoubleSlider doubleSlider:
                    // Invariant culture: "2.5" parses as 2.5 whatever the server's regional
                    // settings are.
                    doubleSlider.Value = Convert.ToDouble(inputValue, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case IntegerSlider integerSlider:
                    // Text such as "2.5" throws FormatException here, and values beyond the Int32
                    // range throw OverflowException.
                    integerSlider.Value = Convert.ToInt32(inputValue, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case IntegerSlider64Bit integerSlider64Bit:
                    integerSlider64Bit.Value = Convert.ToInt64(inputValue, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case BoolSelector boolSelector:
                    // Accepts "True" or "false" in any letter case; other text throws
                    // FormatException.
                    boolSelector.Value = Convert.ToBoolean(inputValue, System.Globalization.CultureInfo.InvariantCulture);
                    break;

                default:
                    break;
            }
        }

        private void ExecuteRunCancelCommand()
        {
            // 5 minute timeout right now
            int timeout = 5 * 60;

            // Completed either by the EvaluationCompleted handler or by the timeout path in
            // ExecuteRunCancelCommandAsync; this method only reads it.
            var evaluationTask = new TaskCompletionSource<EvaluationCompletedEventArgs>();
            // Not awaited: the async void method subscribes, sends the run command and returns at
            // its first incomplete await, completing the source later.
            ExecuteRunCancelCommandAsync(evaluationTask, timeout, _logger);

            EvaluationCompletedEventArgs result;
            try
            {
                //Blocking
                result = evaluationTask.Task.Result;
            }
            catch (Exception exc)
            {
                // Task.Result wraps the failure in an AggregateException, so the real cause is its
                // InnerException; a timeout is rethrown as TimeoutException and anything else as
                // DynamoExecutionFailure, both of which make ExecuteGraph recycle the model.
                if (exc.InnerException is TimeoutException)
                {
                    throw new TimeoutException(exc.InnerException.Message);
                }

                if (exc.InnerException != null)
                {
                    throw new DynamoExecutionFailure(exc.InnerException.Message, exc.InnerException);
                }
                
                throw new DynamoExecutionFailure(exc.Message, exc);
            }

            // An evaluation that completes with EvaluationSucceeded false is only logged; the
            // response is still gathered and returned.
            _logger.LogInformation($"graph run succeeded: {result.EvaluationSucceeded}");
        }

        //This is currently only used by ExecuteRunCancelCommand.
        private async void ExecuteRunCancelCommandAsync(TaskCompletionSource<EvaluationCompletedEventArgs> evaluationTask, int timeout, ILogger logger)
        {
            // Failures are passed into the completion source, because an exception escaping an
            // async void method would not reach ExecuteRunCancelCommand.
            try
            {
                // Declared as null first so the lambda can refer to itself when unsubscribing.
                EventHandler<EvaluationCompletedEventArgs> OnEvaluationCompleted = null;
                OnEvaluationCompleted = (_, args) =>
                {
                    // Unsubscribing first keeps later evaluations of the reused model from
                    // touching this completion source.
                    _model.EvaluationCompleted -= OnEvaluationCompleted;
                    evaluationTask.SetResult(args);
                };
                // Subscribed before the command is sent so a completion raised during
                // ExecuteCommand is not missed.
                _model.EvaluationCompleted += OnEvaluationCompleted;

                // Don't record 'run' from api.
                // This means that 'last run' state (dirty vs notrun) will not be updated
                // even on unsuccessful executions. 
                _model.ExecuteCommand(new DynamoModel.RunCancelCommand(false, false));

                // add a timeout
                var timeoutTask = Task.Delay(TimeSpan.FromSeconds(timeout));
                var cachedTask = evaluationTask.Task;
                // With timeout at 300 seconds, whichever task finishes first decides the outcome;
                // if evaluation has already finished, WhenAny completes at once.
                var t = await Task.WhenAny(evaluationTask.Task, timeoutTask);

                // The timeout won: the handler is removed so a late completion cannot set a
                // result, and the blocked caller receives a TimeoutException.
                if (cachedTask != t)
                {
                    _model.EvaluationCompleted -= OnEvaluationCompleted;
                    var msg = $"Graph evaluation timed out after {timeout}s";
                    logger.LogInformation(msg);
                    evaluationTask.SetException(new TimeoutException(msg));
                }
            }
            catch (Exception exc)
            {
                evaluationTask.SetException(exc);
            }
        }

        private static void GatherResponseData(JObject graph, ExecuteResponse response)
        {
            // Output and geometry flags come from the View section of the current request, not
            // from the stored graph.
            var innerGraph = graph["View"];
            var nodeViews = innerGraph["NodeViews"];

            foreach (var nodeView in nodeViews)
            {
                // Each node view must carry IsSetAsOutput, ShowGeometry, Excluded and Id; the bool
                // casts throw if one is missing.
                bool isSetAsOutput = (bool)nodeView["IsSetAsOutput"];
                bool showGeometry = (bool)nodeView["ShowGeometry"];
                bool excluded = (bool)nodeView["Excluded"];
                Guid guid = new Guid((string)nodeView["Id"]);

                ExtractReponseDataForNode(excluded, isSetAsOutput, showGeometry, guid, response);
            }
        }

        private static void GatherResponseData(Graph graph, ExecuteResponse response)
        {
            var nodeViews = graph.View.NodeViews;
            var outputs = graph.Outputs;
            foreach (var nodeView in nodeViews)
            {
                // A node counts as an output when its id appears among the graph's Outputs; ids
                // are compared as text.
                bool isSetAsOutput = outputs.Select(o => o.Id).Contains(nodeView.Id);
                // Missing flags read as false, so a view with neither flag set is skipped.
                bool showGeometry = nodeView.ShowGeometry.GetValueOrDefault();
                bool excluded = nodeView.Excluded.GetValueOrDefault();
                Guid guid = new Guid(nodeView.Id);

                ExtractReponseDataForNode(excluded, isSetAsOutput, showGeometry, guid, response);
            }
        }

        /// <summary>
        /// Example: a node with three output ports that is both an output and shown adds one
        /// Outputs entry, from port 0, and up to three Geometry entries, one per port that yields
        /// geometry, all sharing the same id.
        /// </summary>
        private static void ExtractReponseDataForNode(bool excluded, bool isSetAsOutput, bool showGeometry, Guid nodeGuid, ExecuteResponse response)
        {
            if (excluded)
            {
                return;
            }

            if (!isSetAsOutput && !showGeometry)
            {
                // skip any node which is not setOutput and do not show geometry
                return;
            }

            // Initialize data in the node
            var node = _model.CurrentWorkspace.Nodes.First(n => n.GUID == nodeGuid);
            // First throws if the view lists a node that the open workspace lacks.
            int outputCount = node.OutPorts.Count;

            // process each output index, default will just be 1 output
            for (int outputIndex = 0; outputIndex < outputCount; outputIndex++)
            {
                var identifier = node.GetAstIdentifierForOutputIndex(outputIndex);
                // Ports without an AST identifier or without a value in the engine are skipped.
                if (identifier == null)
                {
                    continue;
                }

                var runtimeMirror = _model.EngineController.GetMirror(identifier.ToString());
                var mirrorData = runtimeMirror?.GetData();
                if (mirrorData == null)
                {
                    continue;
                }

                // Format "N" gives the 32 hex digits with no hyphens, used as the id in both
                // outputs and geometry.
                string nodeid = node.GUID.ToString("N");
                if (isSetAsOutput && outputIndex == 0)
                {
                    // Value is null when the mirror holds no data or a null value; otherwise it is
                    // the mirror's string form.
                    var outputData = new InputOutputData
                    {
                        Id = nodeid,
                        Value = mirrorData.Data != null && !mirrorData.IsNull ? mirrorData.StringData : null
                    };
                    response.Outputs.Add(outputData);
                }

                // process Geometry and other information for nodes which are:
                // a) setAsOutput
                // b) have Geometry
                if (showGeometry && node.ShouldDisplayPreview)
                {
                    // Geometry is gathered only when the view shows it and the node's own preview
                    // flag is on.
                    var rawGeometryEntries = new List<RawGeometryEntry>();

                    GetGraphicItemsFromMirrorData(mirrorData, rawGeometryEntries);

                    // only gather geometry if there is geometry in the graph
                    if (rawGeometryEntries.Count != 0)
                    {
                        var rawGeometry = new RawGeometry
                        {
                            Id = nodeid,
                            GeometryEntries = rawGeometryEntries
                        };
                        response.Geometry.Add(rawGeometry);
                    }
                }
            }
        }

        /// <summary>
        /// Walks nested collections depth-first, so a list of lists of geometry yields entries in
        /// element order; leaves that are not IGraphicItem, such as numbers or strings, add
        /// nothing.
        /// </summary>
        private static void GetGraphicItemsFromMirrorData(MirrorData mirrorData, List<RawGeometryEntry> rawGeometryEntries)
        {
            if (mirrorData == null)
            {
                return;
            }

            if (mirrorData.IsCollection)
            {
                foreach (var data in mirrorData.GetElements())
                {
                    GetGraphicItemsFromMirrorData(data, rawGeometryEntries);
                }
            }
            else
            {
                // at this point we should have either Geometry or a single value
                var graphicItem = mirrorData.Data as IGraphicItem;
                if (graphicItem == null)
                {
                    return;
                }

                // A new factory per item, with its tessellation parameters capped at 16 divisions
                // before tessellating.
                var rpFactory = new DefaultRenderPackageFactory();

                var renderPackage = rpFactory.CreateRenderPackage();
                var param = rpFactory.TessellationParameters;
                param.MaxTessellationDivisions = 16;

                graphicItem.Tessellate(renderPackage, param);
                // One entry per graphic item, so a list of five shapes yields five entries.
                RawGeometryEntry rawGeometryEntry = GetRawGeometryEntry(renderPackage);
                rawGeometryEntries.Add(rawGeometryEntry);
            }
        }

        private static RawGeometryEntry GetRawGeometryEntry(IRenderPackage package)
        {
            var rawGeomEntry = new RawGeometryEntry();

            // The color, texture coordinate and stride fields are filled only when the package has
            // a Colors stream; otherwise they keep their defaults.
            if (package.Colors != null)
            {
                rawGeomEntry.Colors = EncodeStream(package.Colors);
                rawGeomEntry.TriangleTextureCoordinates = EncodeStream(package.MeshTextureCoordinates);
                rawGeomEntry.ColorsStride = package.ColorsStride;
            }

            rawGeomEntry.PointVertices = EncodeStream(package.PointVertices);
            rawGeomEntry.PointVertexColors = EncodeStream(package.PointVertexColors);

            rawGeomEntry.TriangleVertices = EncodeStream(package.MeshVertices);
            rawGeomEntry.TriangleNormals = EncodeStream(package.MeshNormals);
            rawGeomEntry.TriangleVertexColors = EncodeStream(package.MeshVertexColors);

            rawGeomEntry.LineStripVertices = EncodeStream(package.LineStripVertices);
            rawGeomEntry.LineStripCounts = EncodeStream(package.LineStripVertexCounts);
            rawGeomEntry.LineStripColors = EncodeStream(package.LineStripVertexColors);

            rawGeomEntry.RequiresPerVertexColoration = package.RequiresPerVertexColoration;

            return rawGeomEntry;
        }

        /// <summary>
        /// Packs a stream into bytes with BinaryWriter, which writes little-endian. Doubles are
        /// narrowed to 4-byte floats, so 3 vertices of 3 coordinates (9 doubles) become 36 bytes.
        /// </summary>
        private static byte[] EncodeStream<T>(IEnumerable<T> coordinates)
        {
            var memoryStream = new MemoryStream();

            using (BinaryWriter writer = new BinaryWriter(memoryStream))
            {
                if (typeof(T) == typeof(Double))
                {
                    foreach (var value in coordinates)
                    {
                        writer.Write(Convert.ToSingle(value));
                    }
                }
                else
                {
                    // Other element types go through dynamic dispatch to the BinaryWriter.Write
                    // overload for their runtime type, for example 1 byte per byte and 4 bytes per
                    // int.
                    foreach (dynamic value in coordinates)
                    {
                        writer.Write(value);
                    }
                }
            }

            // ToArray still works after the using block has disposed the writer and closed the
            // stream, and disposing flushes the writer first.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Finds the package manager extension that Init passed in; returns null when the model has
        /// none.
        /// </summary>
        private PackageLoader GetPackageLoader()
        {
            // grab package loader directly
            var pkgLoaderExtension =
                _model.ExtensionManager.Extensions.OfType<PackageManagerExtension>();
            return pkgLoaderExtension.Any() ? pkgLoaderExtension.First().PackageLoader : null;
        }

        /// <summary>
        /// Preloads the geometry libraries of the installed product, if one is found.
        /// </summary>
        /// <param name="registryPackageCode"></param>
        /// <param name="productPath"></param>
        /// <param name="preloaderLocation"></param>
        /// <param name="geometryFactoryPath"></param>
        internal static void PreloadAsmFromRevit(string registryPackageCode, string productPath, ref string preloaderLocation, ref string geometryFactoryPath)
        {
            // Searches for an installed Revit product whose files match ASMAHL*.dll.
            var processProductLookup = new InstalledProductLookUp(
                productName: "Revit",
                fileSearchPattern: "ASMAHL*.dll");

            // use Revit Package Code first, if fails then try using installLocation.
            var product = processProductLookup.GetProductFromProductName(registryPackageCode) ??
                          processProductLookup.GetProductFromInstallPath(productPath);

            // When no product is found the ref strings stay as they were, which Init checks to
            // choose its fallback.
            if (product != null)
            {
                var thisAssemblyPath = SIO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The first three parts of the product version select the preloader folder beside
                // this assembly, and the geometry libraries are then preloaded from the product's
                // install folder.
                System.Version version = new System.Version(product.VersionInfo.Item1, product.VersionInfo.Item2, product.VersionInfo.Item3);
                preloaderLocation = Utilities.GetLibGPreloaderLocation(version, thisAssemblyPath);
                Utilities.PreloadAsmFromPath(preloaderLocation, product.InstallLocation);
                geometryFactoryPath = SIO.Path.Combine(preloaderLocation, Utilities.GeometryFactoryAssembly);
            }
        }

        /// <summary>
        /// Supplies the model's search folders: this assembly's folder and its nodes subfolder,
        /// user and common data folders under roaming application data, and a fixed list of
        /// libraries to preload.
        /// </summary>
        internal class PathResolver : IPathResolver
        {
            private readonly List<string> additionalResolutionPaths;
            private readonly List<string> additionalNodeDirectories;
            private readonly List<string> preloadedLibraryPaths;

            public PathResolver(string preloaderLocation)
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                var assemblyFolder = SIO.Path.GetDirectoryName(executingAssembly.Location);

                var revitDynamoFolder = SIO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Registry.ProductNameShort, "rdc");
                var assemblyNodesFolder = SIO.Path.Combine(assemblyFolder, "nodes");
                UserDataRootFolder = SIO.Path.Combine(revitDynamoFolder, "UserDataFolder");
                // CreateDirectory leaves an existing folder as it is, so building the resolver
                // again on each Init keeps earlier contents.
                SIO.Directory.CreateDirectory(UserDataRootFolder);
                 
                CommonDataRootFolder = SIO.Path.Combine(revitDynamoFolder, "CommonDataFolder");
                SIO.Directory.CreateDirectory(CommonDataRootFolder);

                this.additionalNodeDirectories = new List<string>() { assemblyNodesFolder };
                this.additionalResolutionPaths = new List<string>() { assemblyFolder };

                // File names only, not full paths.
                this.preloadedLibraryPaths = new List<string>()
                {
                    "VMDataBridge.dll", "ProtoGeometry.dll", "DesignScriptBuiltin.dll",
                    "DSCoreNodes.dll", "DSOffice.dll", "DSIronPython.dll", "DSCPython.dll",
                    "FunctionObject.ds", "BuiltIn.ds", "DynamoConversions.dll", "DynamoUnits.dll",
                    "Tessellation.dll", "Analysis.dll", "GeometryColor.dll"
                };
            }

            public IEnumerable<string> AdditionalResolutionPaths => this.additionalResolutionPaths;

            public IEnumerable<string> AdditionalNodeDirectories => this.additionalNodeDirectories;

            public IEnumerable<string> PreloadedLibraryPaths => this.preloadedLibraryPaths;

            public string UserDataRootFolder { get; }

            public string CommonDataRootFolder { get; }
        }

        /// <summary>
        /// Wraps any failure to check or open a request's graph; the name becomes part of the
        /// message, so "Graph1" gives "Error opening file Graph1". ExecuteGraph handles it by
        /// releasing the slot, not by recycling.
        /// </summary>
        [Serializable]
        internal class DynamoFileOpenFailure : Exception
        {
            public DynamoFileOpenFailure() { }

            public DynamoFileOpenFailure(string message)
                : base($"Error opening file {message}")
            {
            }

            public DynamoFileOpenFailure(string message, Exception innerException)
                : base($"Error opening file {message}", innerException)
            {
            }
        }

        /// <summary>
        /// Raised for any evaluation failure other than a timeout, with the message prefixed by
        /// "Evaluation Failed: "; ExecuteGraph rebuilds the model when it sees this type.
        /// </summary>
        [Serializable]
        internal class DynamoExecutionFailure : Exception
        {
            public DynamoExecutionFailure() { }

            public DynamoExecutionFailure(string message)
                : base($"Evaluation Failed: {message}")
            {
            }

            public DynamoExecutionFailure(string message, Exception innerException)
                : base($"Evaluation Failed: {message}", innerException)
            {
            }
        }
    }
}
