using IO.Swagger.Models;

namespace RestDynamoCore.Services
{
    /// <summary>
    /// Runs graphs without a UI: Init starts the model once; ExecuteGraph runs a graph (a JObject or a Graph)
    /// and answers whether the service was busy, and else the graph's outputs and geometry.
    /// </summary>
    public interface IDynamoRunnerService
    {
        void Init();

        (bool, ExecuteResponse) ExecuteGraph(dynamic graph, string dependencyPath = null);
    }
}
