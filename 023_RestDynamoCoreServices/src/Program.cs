// The start of the graph-running web service: creates the runner service, starts its model (Init), then
// serves the graph-execution endpoint (IO.Swagger.Controllers.GraphApiController) on the address that the
// setting DYNAMO_RUNNER_URL names (default http://127.0.0.1:5050).
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using RestDynamoCore.Services;

namespace RestDynamoCore
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("DYNAMO_RUNNER_URL") ?? "http://127.0.0.1:5050";
            IWebHost host = new WebHostBuilder()
                .UseKestrel()
                .UseUrls(url)
                .ConfigureLogging(logging => logging.AddConsole())
                .ConfigureServices(services =>
                {
                    services.AddSingleton<IDynamoRunnerService, DynamoRunnerService>();
                    services.AddMvcCore().AddJsonFormatters();
                })
                .Configure(app => app.UseMvc())
                .Build();
            host.Services.GetRequiredService<IDynamoRunnerService>().Init();
            host.Start();
            Console.WriteLine("[dynamo runner] listening on " + url);
            host.WaitForShutdown();
        }
    }
}
