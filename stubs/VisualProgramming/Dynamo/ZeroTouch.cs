// Stand-in for the visual-programming host's function node: a node that calls a static method of a loaded
// library (e.g. the geometry's Point.ByCoordinates) with the values flowing into it, in the order of the
// connectors that end at it.
// Graph file: {"ConcreteType": "Dynamo.Graph.Nodes.ZeroTouch.DSFunction, DynamoCore", "Id": GUID,
//   "FunctionSignature": "Autodesk.DesignScript.Geometry.Point.ByCoordinates@double,double"}
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Dynamo.Graph.Nodes.ZeroTouch
{
    public class DSFunction : NodeModel
    {
        /// <summary>The full name of the method, then "@" and its parameter types separated by commas.</summary>
        [JsonProperty]
        public string FunctionSignature { get; set; }

        internal override object Evaluate(IList<object> inputs)
        {
            string name = FunctionSignature.Split('@')[0], parameters = FunctionSignature.Contains("@") ? FunctionSignature.Split('@')[1] : "";
            int dot = name.LastIndexOf('.');
            string typeName = name.Substring(0, dot), methodName = name.Substring(dot + 1);
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("no library has " + typeName);
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && string.Join(",", m.GetParameters().Select(p => TypeName(p.ParameterType))) == parameters)
                ?? throw new InvalidOperationException(typeName + " has no " + methodName + "@" + parameters);
            object[] arguments = method.GetParameters()
                .Select((p, i) => inputs[i] is IConvertible ? Convert.ChangeType(inputs[i], p.ParameterType, CultureInfo.InvariantCulture) : inputs[i])
                .ToArray();
            return method.Invoke(null, arguments);
        }

        private static readonly Dictionary<Type, string> BuiltInTypeNames = new Dictionary<Type, string>
        {
            { typeof(double), "double" }, { typeof(int), "int" }, { typeof(long), "long" }, { typeof(bool), "bool" }, { typeof(string), "string" },
        };

        /// <summary>A parameter type as signatures name it: "double", "int", "long", "bool", "string", else its full name.</summary>
        private static string TypeName(Type type)
        {
            return BuiltInTypeNames.TryGetValue(type, out string name) ? name : type.FullName;
        }
    }
}
