using System;

namespace ATFRevitBroker
{
    /// <summary>
    /// Applied on an external command to indicate RCEHost need not
    /// wait for command completion before attempting to kill.
    /// </summary>
    [AttributeUsage( validOn: AttributeTargets.Class, AllowMultiple = false, Inherited = false )]
    internal class CancellableCommandAttribute
        : Attribute
    {
        /// <summary>
        /// The attribute carries no data; only its presence on a command class matters, and it is
        /// not inherited by subclasses.
        /// </summary>
        public CancellableCommandAttribute()
        {
        }
    }
}
