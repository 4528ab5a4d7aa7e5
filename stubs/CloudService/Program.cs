// Stand-in for the maker's cloud that part 027 reads through the cloud SDK stand-in: items, their versions, the
// manifests of their derivatives and the model files these name. It listens on this machine,
// http://localhost:PORT/ (PORT is the first argument, default 8760), and serves what the run made: the second
// argument is a JSON file {"/path/of/a/request": ANSWER, ...}, each answer the JSON that a GET of that path
// (unescaped, with its query) returns. A request without a bearer token gets 401; a path the file lacks, 404.
// Each request it serves is printed.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace CloudService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            JObject answers = JObject.Parse(File.ReadAllText(args.Length > 1 ? args[1] : "cloud.json"));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + (args.Length > 0 ? args[0] : "8760") + "/");
            listener.Start();
            Console.WriteLine("[cloud] listening");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = Uri.UnescapeDataString(context.Request.RawUrl);
                string token = (context.Request.Headers["Authorization"] ?? "").Replace("Bearer", "").Trim();
                JToken answer = answers[path];
                string reply;
                if (token.Length == 0)
                {
                    context.Response.StatusCode = 401;
                    reply = "{\"errorMessage\": \"not signed in\"}";
                }
                else if (answer == null)
                {
                    context.Response.StatusCode = 404;
                    reply = "{\"errorMessage\": \"not found\"}";
                }
                else
                {
                    reply = answer.ToString();
                }
                Console.WriteLine("[cloud] GET " + path + ": " + context.Response.StatusCode);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
