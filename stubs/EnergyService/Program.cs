// Stand-in for the energy-analysis web service that part 002 submits to. It listens on this machine,
// http://localhost:PORT/ (PORT is the first argument, default 8750). A POST to .../simulate with a bearer
// token and a gbXML body is accepted: it prints the spaces that arrived and answers
// {"dashboardPath": "/dashboard/N"}; without a token it answers 401 with an error message.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace EnergyService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + (args.Length > 0 ? args[0] : "8750") + "/");
            listener.Start();
            Console.WriteLine("[energy service] listening");
            for (int runs = 1; ; )
            {
                HttpListenerContext context = listener.GetContext();
                string reply;
                string token = (context.Request.Headers["Authorization"] ?? "").Replace("Bearer", "").Trim();
                if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.EndsWith("/simulate"))
                {
                    context.Response.StatusCode = 404;
                    reply = "{\"errorMessage\": \"not found\"}";
                }
                else if (token.Length == 0)
                {
                    context.Response.StatusCode = 401;
                    reply = "{\"errorMessage\": \"not signed in\"}";
                }
                else
                {
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var names = XDocument.Parse(body).Descendants().Where(e => e.Name.LocalName == "Space")
                        .Select(s => (string)s.Elements().FirstOrDefault(n => n.Name.LocalName == "Name")).ToList();
                    Console.WriteLine("[energy service] " + context.Request.QueryString["runType"] + " run of " + names.Count + " spaces: " + string.Join(", ", names));
                    reply = "{\"dashboardPath\": \"/dashboard/" + runs++ + "\"}";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
