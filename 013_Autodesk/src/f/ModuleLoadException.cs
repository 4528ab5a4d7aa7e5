/*
 * Defines the exceptions raised when a module fails to load, plus a per-process registry of
 * cleanup handlers. The handler exception carries the primary failure as InnerException and a
 * second failure as NestedException, prints both and serializes the nested one under its own key.
 * ModuleUninitializer is a single Stack; AddHandler pushes handlers under a shared lock, and on
 * DomainUnload or ProcessExit the same lock guards a walk that invokes each handler, newest first.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security;

namespace f
{
    [System.Serializable]
    internal class ModuleLoadException : System.Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
        public ModuleLoadException(string message) : base(message) { }
    }

    [System.Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders: {0} the exception type, {1} Message, {2} the primary (inner) exception
        /// text, {3} the nested exception text.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        protected ModuleLoadExceptionHandlerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Reads the value GetObjectData stores under "NestedException"; the two keys must stay
            // identical or GetValue throws during deserialization.
            this.NestedException = ((System.Exception)(info.GetValue("NestedException", typeof(System.Exception))));
        }

        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        public System.Exception NestedException { get; set; }

        /// <summary>
        /// A missing inner or nested exception becomes an empty string, so with only a nested one
        /// the primary section prints as an empty block between its start and end markers.
        /// </summary>
        public override string ToString()
        {
            System.Exception innerException = this.InnerException;
            System.Exception nestedException = this.NestedException;

            string innerExceptionMessage;
            string nestedExceptionMessage;

            if ((innerException != null))
            {
                innerExceptionMessage = innerException.ToString();
            }
            else
            {
                innerExceptionMessage = string.Empty;
            }

            if ((nestedException != null))
            {
                nestedExceptionMessage = nestedException.ToString();
            }
            else
            {
                nestedExceptionMessage = string.Empty;
            }
            return string.Format(ModuleLoadExceptionHandlerException.formatString, new object[] { GetType(), (this.Message != null ? this.Message : string.Empty), (innerExceptionMessage != null ? innerExceptionMessage : string.Empty), (nestedExceptionMessage != null ? nestedExceptionMessage : string.Empty)});
        }

        [System.Security.SecurityCritical]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
        }
    }

    /// <summary>
    /// A class that begins the process of cleaning up a module's static variables.
    /// </summary>
    internal class ModuleUninitializer : System.Collections.Stack
    {
        /// <summary>
        /// Shared by AddHandler and SingletonDomainUnload so no other thread pushes mid-walk;
        /// Monitor is reentrant, so a handler that calls AddHandler on the unloading thread changes
        /// the stack during enumeration and the next MoveNext throws InvalidOperationException.
        /// </summary>
        private static object @lock = new object();

        internal static ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecurityCritical]
        static ModuleUninitializer() { ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer(); }

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(System.EventHandler handler)
        {
            bool @lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken turns true only once the lock is held, so the finally exits the
                // monitor only when Enter succeeded.
                System.Threading.Monitor.Enter(ModuleUninitializer.@lock, ref @lockTaken);
                // Prepares the handler in advance so invoking it during unload need not prepare
                // its code first.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if ((@lockTaken) == true)
                    System.Threading.Monitor.Exit(ModuleUninitializer.@lock);
            }
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate serves both events; the walk never pops, so each raised event runs
            // every registered handler again.
            System.EventHandler handler = new System.EventHandler(this.SingletonDomainUnload);

            System.AppDomain.CurrentDomain.DomainUnload += handler;
            System.AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [System.Security.SecurityCritical]
        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        private void SingletonDomainUnload(object source, System.EventArgs arguments)
        {
            bool @lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(ModuleUninitializer.@lock, ref @lockTaken);
                // Stack enumeration goes from top to bottom: pushing A then B runs B, then A.
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    // A handler that throws ends the loop and the handlers below it do not run;
                    // the finally blocks still release the lock.
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler) enumerator.Current)(source, arguments);
                    }
                }
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
            }
            finally
            {
                if ((@lockTaken) == true)
                    System.Threading.Monitor.Exit(ModuleUninitializer.@lock);
            }
        }
    }
}
