// Stand-in for the host API: parameter values, the typed values a parameter can hold.
namespace Autodesk.Revit.DB
{
    public abstract class ParameterValue
    {
    }

    public class IntegerParameterValue : ParameterValue
    {
        public int Value { get; set; }
    }

    public class DoubleParameterValue : ParameterValue
    {
        public double Value { get; set; }
    }

    public class ElementIdParameterValue : ParameterValue
    {
        public ElementId Value { get; set; }
    }

    public class StringParameterValue : ParameterValue
    {
        public string Value { get; set; }
    }
}
