// Stand-in for the host's headless engine: IRceConnector on the host API stand-in. Models are the stand-in's JSON
// model files; an element's category is its "Category" property (an integer id). Translations and images are the
// plainest files that carry the view's elements: the JSON model format, and a JPEG listing the elements.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using ATFRevitWCFInterface;
using DirectShapeCreationMode = ATFRevitWCFInterface.DirectShapeCreationMode;

namespace ATFRevitRCEHost
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    public class RceConnector : IRceConnector
    {
        private readonly Dictionary<string, Document> documents = new Dictionary<string, Document>(StringComparer.OrdinalIgnoreCase);
        private readonly TimeSpan timeout;
        private ProgressStyle progressStyle = ProgressStyle.none;

        public RceConnector(TimeSpan timeout)
        {
            this.timeout = timeout;
        }

        public ManualResetEvent ShutdownRequested { get; } = new ManualResetEvent(false);

        /// <summary>The broker whose command may be cancelled; the stand-in's commands are not cancelled.</summary>
        public void SetBrokerProcessId(int pid) { }

        public TimeSpan GetHostTimeout() { return timeout; }

        public string GetHostVersion() { return new ControlledApplication().SubVersionNumber; }

        public TranslationInfo GetRevitVersions()
        {
            return new TranslationInfo { ModelingSettings = Base64(DefaultSettings()) };
        }

        public ProgressStyle SetProgress(ProgressStyle style)
        {
            var previous = progressStyle;
            progressStyle = style;
            return previous;
        }

        public void OpenRevitFile(string fileName) { GetDocument(fileName); }

        public void SaveRevitFile(string fileName, string savedFileName)
        {
            var document = GetDocument(fileName);
            document.SaveAs(savedFileName);
            documents.Remove(Path.GetFullPath(fileName));
            documents[document.PathName] = document;
        }

        public void Create3DView(string revitFileName, string viewName)
        {
            var view = GetDocument(revitFileName).AddElement(new View3D { Name = viewName });
            Report("Created 3D view " + viewName + " (" + view.Id + ")");
        }

        public IdWithName[] Available3DViews(string revitFileName)
        {
            return GetDocument(revitFileName).Elements.OfType<View3D>()
                .Select(v => new IdWithName { Id = v.Id.ToString(), Name = v.Name }).ToArray();
        }

        /// <summary>Hides the categories in the view; without a view id in a new 3D view.</summary>
        public void SetExcludedCategories(string revitFileName, int[] excludedCategories, string viewId)
        {
            var document = GetDocument(revitFileName);
            var view = string.IsNullOrEmpty(viewId) ? document.AddElement(new View3D { Name = "Excluded categories" }) : GetView(document, viewId);
            foreach (int category in excludedCategories ?? new int[0])
                view.SetCategoryHidden(new ElementId(category), true);
        }

        public void CreateImage(string revitFileName, string jpgName, string viewId)
        {
            var lines = Shown(GetDocument(revitFileName), viewId).Select(e => e.Id + " " + e.ClassName + " " + e.Name).ToList();
            using (var bitmap = new Bitmap(640, 20 * lines.Count + 20))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                using (var font = new Font(FontFamily.GenericSansSerif, 10))
                {
                    graphics.Clear(Color.White);
                    for (int i = 0; i < lines.Count; i++)
                        graphics.DrawString(lines[i], font, Brushes.Black, 10, 10 + 20 * i);
                }
                bitmap.Save(jpgName, ImageFormat.Jpeg);
            }
            Report("Image of " + lines.Count + " elements: " + Path.GetFileName(jpgName));
        }

        public bool Translate(string revitFileName, string outputFileName, string viewId)
        {
            var document = GetDocument(revitFileName);
            WriteModel(document.Title, Shown(document, viewId), outputFileName);
            return true;
        }

        public bool IncrementalTranslate(string revitFileName, string outputFileName, string viewId, string snapshotStreamFileName,
            string serializedServiceSettingsFileName)
        {
            return Translate(revitFileName, outputFileName, viewId);
        }

        public void CloseRevitFile(string fileName)
        {
            if (!documents.Remove(Path.GetFullPath(fileName)))
                throw Fault("Not open: " + fileName);
        }

        /// <summary>A new model (from the template where one is given) holding the ATF file set's elements as shapes.</summary>
        public void CreateRvtFile(string revitFileName, string atfzFileName, string templateFileName, bool useMetricUnits,
            DirectShapeCreationMode directShapeCreationMode, Guid markerGuid)
        {
            var document = templateFileName != null ? Load(templateFileName) : Document.New(Path.GetFileNameWithoutExtension(revitFileName));
            Import(document, atfzFileName, markerGuid);
            document.SaveAs(revitFileName);
            documents[document.PathName] = document;
        }

        /// <summary>Replaces the shapes of an earlier import under the same marker by the ATF file set's elements.</summary>
        public void UpdateRvtFile(string revitFileName, string atfzFileName, DirectShapeCreationMode directShapeCreationMode, Guid markerGuid)
        {
            var document = GetDocument(revitFileName);
            foreach (var element in document.Elements.Where(e => Equals(Property(e, "Marker"), markerGuid.ToString())).ToList())
                document.RemoveElement(element.Id);
            Import(document, atfzFileName, markerGuid);
            document.SaveAs(revitFileName);
        }

        public TranslationInfo ExtractTranslationInfo(string revitFileName)
        {
            var document = GetDocument(revitFileName);
            string snapshot = string.Join("\n", document.Elements.Select(e => e.Id + " " + e.ClassName + " " + e.Name));
            return new TranslationInfo { Snapshot = Base64(snapshot), ModelingSettings = Base64(DefaultSettings()) };
        }

        public RevitDocumentStatistics CaptureInfo(string fileName)
        {
            var elements = GetDocument(fileName).Elements.ToList();
            return new RevitDocumentStatistics { ElementCount = elements.Count, Categories = Categories(elements) };
        }

        public Revit3DViewStatistics CaptureViewInfo(string fileName, string viewId)
        {
            var elements = Shown(GetDocument(fileName), viewId).ToList();
            return new Revit3DViewStatistics { ElementCount = elements.Count, Categories = Categories(elements) };
        }

        /// <summary>The files the model refers to: the "Path" of its links.</summary>
        public RevitFileStatistics CaptureProjectFileInfo(string revitFileName)
        {
            var references = GetDocument(revitFileName).Elements.Where(e => e.ClassName == "RevitLinkType")
                .Select(e => Property(e, "Path")?.ToString()).Where(p => p != null).ToArray();
            return new RevitFileStatistics { References = references };
        }

        public void Shutdown()
        {
            documents.Clear();
            ShutdownRequested.Set();
        }

        private Document GetDocument(string fileName)
        {
            string path = Path.GetFullPath(fileName);
            if (!documents.TryGetValue(path, out var document))
                documents[path] = document = Load(path);
            return document;
        }

        private Document Load(string fileName)
        {
            Report("Opening " + Path.GetFileName(fileName));
            Document document;
            try
            {
                document = Document.Open(fileName);
            }
            catch (Exception ex) when (!(ex is FaultException))
            {
                ReportError("Cannot open " + fileName + ": " + ex.Message);
                throw Fault("Cannot open '" + fileName + "'.");
            }
            Report("Opened " + document.Title + ": " + document.Elements.Count() + " elements");
            return document;
        }

        private static View GetView(Document document, string viewId)
        {
            var view = int.TryParse(viewId, out int id) ? document.GetElement(new ElementId(id)) as View : null;
            if (view == null)
                throw Fault("No view with id '" + viewId + "'.");
            return view;
        }

        /// <summary>The model's elements that the view shows (all but views without a view id).</summary>
        private static IEnumerable<Element> Shown(Document document, string viewId)
        {
            var view = string.IsNullOrEmpty(viewId) ? null : GetView(document, viewId);
            return document.Elements.Where(e => !(e is View)
                && (view == null || !(Category(e) is int category) || !view.GetCategoryHidden(new ElementId(category))));
        }

        private void Import(Document document, string atfzFileName, Guid markerGuid)
        {
            var source = Load(atfzFileName);
            foreach (var element in source.Elements.ToList())
            {
                source.RemoveElement(element.Id);
                element.Properties["Marker"] = markerGuid.ToString();
                document.AddElement(element);
            }
        }

        /// <summary>Writes the elements in the stand-in's JSON model format.</summary>
        private static void WriteModel(string title, IEnumerable<Element> elements, string path)
        {
            var items = new JArray(elements.Select(e => new JObject(
                new JProperty("Id", e.Id.IntegerValue),
                new JProperty("Class", e.ClassName),
                new JProperty("Name", e.Name),
                new JProperty("Properties", JObject.FromObject(e.Properties)))));
            File.WriteAllText(path, new JObject(new JProperty("Title", title), new JProperty("Elements", items)).ToString());
        }

        private static object Property(Element element, string name)
        {
            return element.Properties.TryGetValue(name, out var value) ? value : null;
        }

        private static int? Category(Element element)
        {
            var value = Property(element, "Category");
            return value is long || value is int ? Convert.ToInt32(value) : (int?)null;
        }

        private static int[] Categories(IEnumerable<Element> elements)
        {
            return elements.Select(Category).Where(c => c.HasValue).Select(c => c.Value).Distinct().OrderBy(c => c).ToArray();
        }

        private static string DefaultSettings() { return "Version=" + new ControlledApplication().VersionNumber; }

        private static string Base64(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }

        private static FaultException<RceProcessingFault> Fault(string reason)
        {
            return new FaultException<RceProcessingFault>(new RceProcessingFault(), reason);
        }

        private void Report(string message)
        {
            Callback(callback => callback.ReportProgress(message, progressStyle));
        }

        private void ReportError(string message)
        {
            Callback(callback => callback.ReportError(message, progressStyle));
        }

        /// <summary>
        /// Calls the broker back. Not under Mono: there a ClientBase made from a ServiceEndpoint gets a plain (not duplex)
        /// channel, which would take the callback for the reply to its call.
        /// </summary>
        private static void Callback(Action<IRceHostToBroker> call)
        {
            var callback = OperationContext.Current?.GetCallbackChannel<IRceHostToBroker>();
            if (callback != null && Type.GetType("Mono.Runtime") == null)
                call(callback);
        }
    }
}
