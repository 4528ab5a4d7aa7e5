// Stand-in for the host API: the host's argument and operation exceptions.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }

        public ArgumentException(string message, string paramName) : base(message + " Parameter name: " + paramName) { }
    }

    public class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException(string paramName) : base("The argument is null.", paramName) { }
    }

    public class ModificationForbiddenException : ApplicationException
    {
        public ModificationForbiddenException(string message) : base(message) { }
    }

    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }
}
