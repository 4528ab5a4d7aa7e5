// Stand-in declarations for the host's proxy conversion parameter, the source position of a failing
// conversion, and the proxy of the host's argument-null error, as part 014 uses them. Part 014 is compiled only.
using System;

namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>What a converter does with a null proxy.</summary>
    public enum ManagedProxyToNativeOption { AllowNull, OptReturnNullPtr, kUseDefaultValue }

    public class ManagedProxyToNativeParameter
    {
        public ManagedProxyToNativeParameter(string argName, ManagedProxyToNativeOption option) { ArgName = argName; Option = option; }

        public string ArgName { get; }

        public ManagedProxyToNativeOption Option { get; }

        public override string ToString() { return ArgName + " (" + Option + ")"; }
    }
}

namespace Autodesk.Revit.Proxy.Exceptions
{
    /// <summary>Where in the host's source a failure was raised.</summary>
    public class FunctionIdProxy
    {
        public FunctionIdProxy(string file, int line, string function) { File = file; Line = line; Function = function; }

        public string File { get; }

        public int Line { get; }

        public string Function { get; }

        public override string ToString() { return Function + " (" + File + ":" + Line + ")"; }
    }

    public class ArgumentNullExceptionProxy : ArgumentNullException
    {
        public ArgumentNullExceptionProxy(FunctionIdProxy functionId, string argName, string message)
            : base(argName, message + " in " + functionId) { }
    }
}
