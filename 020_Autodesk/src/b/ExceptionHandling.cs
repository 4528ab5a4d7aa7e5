/*
 * Supports loading a native module. Two serializable exception types report load failures, and the
 * second one also carries a nested exception raised while the first was being handled. A singleton
 * stack runs registered cleanup handlers when the app domain unloads or the process exits.
 * AddHandler pushes handlers under a shared lock, and the unload callback walks the stack under
 * the same lock, so registration and cleanup never interleave. Because a Stack enumerates from the
 * top, the handler added last runs first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace b
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        /// <summary>
        /// Message text for a failure that is raised while a load failure is already being handled.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public ModuleLoadException(string message) : base(message)
        {
        }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders: {0} is the type, {1} the message, {2} the primary (inner) exception and
        /// {3} the nested exception.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        private Exception nestedException;

        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            string name = "NestedException";
            // Reads the same key that GetObjectData writes, so renaming either side breaks the
            // round trip through serialization.
            this.NestedException = (Exception)info.GetValue(name, typeof(Exception));
        }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        public Exception NestedException
        {
            get
            {
                return this.nestedException;
            }
            set
            {
                this.nestedException = value;
            }
        }

        public override string ToString()
        {
            string arg;
            if (this.InnerException != null)
            {
                arg = this.InnerException.ToString();
            }
            else
            {
                // A missing part prints as an empty section, so the output still shows both sets
                // of start and end markers.
                arg = string.Empty;
            }
            string arg2;
            if (this.NestedException != null)
            {
                arg2 = this.NestedException.ToString();
            }
            else
            {
                arg2 = string.Empty;
            }
            object[] args = new object[]
            {
                base.GetType(),
                (this.Message != null) ? this.Message : string.Empty,
                arg,
                arg2
            };
            // The literal matches formatString, with arguments in the order type, message, inner
            // exception, nested exception.
            return string.Format("\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n", args);
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            Exception value = this.NestedException;
            info.AddValue("NestedException", value, typeof(Exception));
        }
    }

    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Guards the stack both while handlers are registered and while they run at unload.
        /// </summary>
        private static object @lock = new object();

        internal static ModuleUninitializer _ModuleUninitializer;

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The type initializer builds the single instance, so its constructor subscribes to
            // the unload events only once.
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            // Both events share one handler, so cleanup runs from whichever of them fires.
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool obj = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The ref flag becomes true only once the lock is held, so the finally block
                // releases the lock only in that case.
                Monitor.Enter(ModuleUninitializer.@lock, ref obj);
                // Prepares the delegate ahead of time so it can run inside constrained execution
                // during shutdown.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (obj)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool obj = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(ModuleUninitializer.@lock, ref obj);
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        EventHandler eventHandler = (EventHandler)enumerator.Current;
                        // If a handler throws, the loop stops and the remaining handlers do not
                        // run; the finally blocks still dispose the enumerator and release the
                        // lock.
                        eventHandler(source, arguments);
                    }
                }
                finally
                {
                    // A non-generic enumerator need not implement IDisposable, hence the check
                    // before disposing it.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (obj)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }
    }
}
