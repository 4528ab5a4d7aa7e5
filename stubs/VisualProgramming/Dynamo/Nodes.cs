// Stand-in for the visual-programming host's nodes: the base node, the input nodes (numbers, text, booleans,
// files, sliders, lengths, drop-downs, element selections) and the watch node that shows what flows into it.
// A node's persisted properties are those marked [JsonProperty]; an input node's value is kept as it is set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Autodesk.Revit.DB;
using Dynamo.Graph;
using Dynamo.Graph.Nodes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RevitServices.Persistence;

namespace Dynamo.Graph
{
    /// <summary>
    /// This stub's SaveContext has only Copy, unlike the host's enum, which also has other values
    /// such as File and Undo, so code that switches on the save context can only ever see Copy
    /// here.
    /// </summary>
    public enum SaveContext { Copy }
}

namespace Dynamo.Graph.Nodes
{
    /// <summary>
    /// This stub's ElementState has only Dead, Active and Warning, unlike the host's enum, which
    /// also has Error among other states; a node here never reports an error state.
    /// </summary>
    public enum ElementState { Dead, Active, Warning }

    [JsonObject(MemberSerialization.OptIn)]
    public partial class NodeModel
    {
        [JsonProperty("Id")]
        public Guid GUID { get; set; } = Guid.NewGuid();

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public bool IsSetAsInput { get; set; }

        [JsonProperty]
        public bool IsSetAsOutput { get; set; }

        /// <summary>True for the nodes that hand a value into the graph.</summary>
        public virtual bool IsInputNode => false;

        public ElementState State { get; internal set; } = ElementState.Active;

        /// <summary>The value the node gave in the last run.</summary>
        public object CachedValue { get; internal set; }

        /// <summary>The input value as text (the form the player sends and the graph file's Inputs list holds).</summary>
        public virtual string InputValue { get => null; set { } }

        /// <summary>False when the node lacks what it needs to give a value.</summary>
        internal virtual bool HasValue => true;

        /// <summary>The node's value from the values flowing into it.</summary>
        internal virtual object Evaluate(IList<object> inputs) => null;

        public virtual XmlElement Serialize(XmlDocument xmlDocument, SaveContext context)
        {
            XmlElement element = xmlDocument.CreateElement(XmlConvert.EncodeLocalName(GetType().Name));
            element.SetAttribute("guid", GUID.ToString());
            element.SetAttribute("nickname", Name ?? "");
            element.SetAttribute("isSetAsInput", IsSetAsInput.ToString());
            return element;
        }
    }

    /// <summary>A node whose type the stand-in does not have: it keeps its file content and gives no value.</summary>
    public class DummyNode : NodeModel
    {
        public JObject OriginalNodeContent { get; set; }

        internal override bool HasValue => false;
    }
}

namespace CoreNodeModels
{
    public class Watch : NodeModel
    {
        internal override object Evaluate(IList<object> inputs)
        {
            return inputs.Count == 1 ? inputs[0] : new ArrayList(inputs.ToArray());
        }
    }

    public class DynamoDropDownItem
    {
        public string Name { get; set; }

        public object Item { get; set; }
    }

    public class DSDropDownBase : NodeModel
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public List<DynamoDropDownItem> Items { get; set; } = new List<DynamoDropDownItem>();

        [JsonProperty]
        public int SelectedIndex { get; set; } = -1;

        public string SelectedString { get; set; } = "";

        /// <summary>As the player sends it, "index:name".</summary>
        public override string InputValue
        {
            get => SelectedIndex >= 0 && SelectedIndex < Items.Count ? SelectedIndex + ":" + Items[SelectedIndex].Name : null;
            set => SelectedIndex = int.TryParse((value ?? "").Split(':')[0], out int index) && index < Items.Count ? index : -1;
        }

        internal override bool HasValue => SelectedIndex >= 0 && SelectedIndex < Items.Count;

        internal override object Evaluate(IList<object> inputs) => HasValue ? Items[SelectedIndex].Item : null;
    }

    /// <summary>A node that holds objects picked in the host, kept by their ids.</summary>
    public abstract class SelectionBase<TSelection, TResult> : NodeModel
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public List<string> InstanceId { get; set; } = new List<string>();

        public override string InputValue
        {
            get => InstanceId.Count == 0 ? null : string.Join(",", InstanceId);
            set => InstanceId = (value ?? "").Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
        }

        public IEnumerable<TSelection> Selection => InstanceId.Select(Resolve).Where(s => s != null).ToList();

        /// <summary>The ids of the picked objects.</summary>
        public List<string> SelectionIdentifier => InstanceId;

        public void ClearSelections() { InstanceId = new List<string>(); }

        public string Text => InstanceId.Count == 0 ? "Nothing selected" : "Selected: " + string.Join(",", InstanceId);

        /// <summary>Picks in the host; the parameters are the host's pick options.</summary>
        public abstract void Select(object parameters);

        protected abstract TSelection Resolve(string id);

        internal override bool HasValue => Selection.Any();

        internal override object Evaluate(IList<object> inputs) => new ArrayList(Selection.ToArray());

        public override XmlElement Serialize(XmlDocument xmlDocument, SaveContext context)
        {
            XmlElement element = base.Serialize(xmlDocument, context);
            foreach (string id in InstanceId)
            {
                XmlElement instance = xmlDocument.CreateElement("instance");
                instance.SetAttribute("id", id);
                element.AppendChild(instance);
            }
            return element;
        }
    }
}

namespace CoreNodeModels.Input
{
    public class DoubleInput : NodeModel
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public string Value { get; set; }

        public override string InputValue { get => Value; set => Value = value; }

        internal override bool HasValue => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        internal override object Evaluate(IList<object> inputs) =>
            double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (object)d : null;
    }

    public class StringInput : NodeModel
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public string Value { get; set; } = "";

        public override string InputValue { get => Value; set => Value = value ?? ""; }

        internal override object Evaluate(IList<object> inputs) => Value;
    }

    public class BoolSelector : NodeModel
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public bool Value { get; set; }

        public override string InputValue { get => Value.ToString(); set => Value = bool.TryParse(value, out bool b) && b; }

        internal override object Evaluate(IList<object> inputs) => Value;
    }

    public abstract class FileSystemBrowser : NodeModel
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public string Value { get; set; } = "";

        public override string InputValue { get => Value; set => Value = value ?? ""; }

        internal override bool HasValue => Value.Length > 0;

        internal override object Evaluate(IList<object> inputs) => HasValue ? Value : null;
    }

    public class Filename : FileSystemBrowser
    {
    }

    public class DirectoryBrowser : FileSystemBrowser
    {
    }

    public abstract class SliderBase<T> : NodeModel where T : IComparable<T>
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public T Value { get; set; }

        [JsonProperty]
        public T Min { get; set; }

        [JsonProperty]
        public T Max { get; set; }

        [JsonProperty]
        public T Step { get; set; }

        public override string InputValue
        {
            get => Convert.ToString(Value, CultureInfo.InvariantCulture);
            set => Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        internal override object Evaluate(IList<object> inputs) => Value;
    }

    public class IntegerSlider : SliderBase<int>
    {
    }

    public class IntegerSlider64Bit : SliderBase<long>
    {
    }

    public class DoubleSlider : SliderBase<double>
    {
    }
}

namespace DynamoUnits
{
    public class Length
    {
        public Length(double value) { UnitValue = value; }

        public double UnitValue { get; }
    }
}

namespace UnitsUI
{
    public class LengthFromString : NodeModel
    {
        public override bool IsInputNode => true;

        [JsonProperty]
        public string Value { get; set; }

        public override string InputValue { get => Value; set => Value = value; }

        public object Measure =>
            double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? new DynamoUnits.Length(d) : null;

        internal override bool HasValue => Measure != null;

        internal override object Evaluate(IList<object> inputs) => (Measure as DynamoUnits.Length)?.UnitValue;
    }
}

namespace Dynamo.Nodes
{
    /// <summary>Selects host elements of type T. The stand-in host has no view to pick in: a pick takes the
    /// active document's elements of that type.</summary>
    public class ElementSelection<T> : CoreNodeModels.SelectionBase<T, Element> where T : Element
    {
        public IEnumerable<T> SelectionResults => Selection;

        public override void Select(object parameters)
        {
            Document document = DocumentManager.Instance.CurrentUIDocument?.Document;
            if (document == null) throw new InvalidOperationException("no document to pick in");
            InstanceId = document.Elements.OfType<T>().Select(e => e.Id.ToString()).ToList();
        }

        protected override T Resolve(string id)
        {
            Document document = DocumentManager.Instance.CurrentUIDocument?.Document;
            return int.TryParse(id, out int value) ? document?.GetElement(new ElementId(value)) as T : null;
        }
    }
}

namespace Dynamo.Wpf.Properties
{
    public static class Resources
    {
        public static string BrowserNodeNoFileSelected => "No file selected.";
    }
}
