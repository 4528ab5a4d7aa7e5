using System;
using IO.Swagger.Models;
using Microsoft.AspNetCore.Mvc;
using RestDynamoCore.Services;

namespace IO.Swagger.Controllers
{
    /// <summary>
    /// POST /graph/execute[?dependencyPath=FOLDER] with a graph: answers its outputs and geometry, 503 while
    /// another graph runs, and 500 with the error when the service fails on the graph (e.g. it cannot be opened).
    /// </summary>
    public class GraphApiController : ControllerBase
    {
        private readonly IDynamoRunnerService _service;

        public GraphApiController(IDynamoRunnerService service)
        {
            _service = service;
        }

        [HttpPost]
        [Route("/graph/execute")]
        public IActionResult ExecuteGraph([FromBody] Graph graph, [FromQuery] string dependencyPath)
        {
            try
            {
                var (busy, response) = _service.ExecuteGraph(graph, dependencyPath);
                return busy ? StatusCode(503, "Service is busy.") : new ObjectResult(response);
            }
            catch (Exception e)
            {
                return StatusCode(500, e.Message);
            }
        }
    }
}
