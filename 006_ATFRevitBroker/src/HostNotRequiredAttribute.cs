using System;

namespace ATFRevitBroker
{
    /// <summary>
    /// Applied on an external command to indicate no host is required.
    /// </summary>
    [AttributeUsage( validOn: AttributeTargets.Class, AllowMultiple = false, Inherited = false )]
    internal class HostNotRequiredAttribute
        : Attribute
    {
    }
}
