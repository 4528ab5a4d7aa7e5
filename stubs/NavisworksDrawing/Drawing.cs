// Stand-in for the drawing library that draws a linked model view in the host's views. It is no renderer: a model
// file here is JSON, {"Vertices": [[x, y, z], ...]}, and a drawing is its vertices. Create reads the file of a data
// source: a local file, or a cloud address whose path and query it downloads from this machine (the setting
// CLOUD_API_URL, default http://localhost:8760) with the token of the authentication provider that the add-in set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;

namespace NavisworksDrawing
{
    /// <summary>Hands the library the access token for cloud data sources; the add-in sets its own.</summary>
    public abstract class AuthenticationProvider
    {
        internal static AuthenticationProvider Instance { get; private set; }

        protected static void SetInstance(AuthenticationProvider provider) { Instance = provider; }

        public abstract string GetToken();
    }

    public class NavisworksDrawing
    {
        private readonly string dataSource;
        private List<XYZ> vertices;

        private NavisworksDrawing(string dataSource, List<XYZ> vertices)
        {
            this.dataSource = dataSource;
            this.vertices = vertices;
        }

        /// <summary>Reads the model file of a data source; throws when it cannot be read.</summary>
        public static NavisworksDrawing Create(string dataSource)
        {
            string text;
            if (Uri.TryCreate(dataSource, UriKind.Absolute, out Uri uri) && uri.Scheme.StartsWith("http"))
            {
                string server = (Environment.GetEnvironmentVariable("CLOUD_API_URL") ?? "http://localhost:8760").TrimEnd('/');
                using (var client = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Get, server + uri.PathAndQuery))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AuthenticationProvider.Instance?.GetToken() ?? "");
                    HttpResponseMessage response = client.SendAsync(request).Result;
                    response.EnsureSuccessStatusCode();
                    text = response.Content.ReadAsStringAsync().Result;
                }
            }
            else
            {
                text = File.ReadAllText(dataSource);
            }
            var points = ((JArray)JObject.Parse(text)["Vertices"]).Select(v => new XYZ((double)v[0], (double)v[1], (double)v[2])).ToList();
            return new NavisworksDrawing(dataSource, points);
        }

        public void RenderScene(DisplayStyle displayStyle)
        {
            Console.WriteLine("[drawing] " + dataSource + ": " + vertices.Count + " vertices, " + displayStyle);
        }

        /// <summary>The box round the model's vertices; null for a model without any.</summary>
        public Outline GetBoundingBox()
        {
            if (vertices.Count == 0) return null;
            return new Outline(new XYZ(vertices.Min(v => v.X), vertices.Min(v => v.Y), vertices.Min(v => v.Z)),
                new XYZ(vertices.Max(v => v.X), vertices.Max(v => v.Y), vertices.Max(v => v.Z)));
        }

        public void Close()
        {
            vertices = new List<XYZ>();
        }
    }
}
