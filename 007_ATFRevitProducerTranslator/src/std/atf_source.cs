/*
 * Declares native-sized opaque value types, handle types whose copy and destroy calls forward to
 * NativeModule, the marshal_context classes that free unmanaged buffers, and a module
 * uninitializer. Each opaque type has one private field and takes its declared size from
 * StructLayout, so managed code only holds such values or passes pointers to them. Translate in
 * ATFPTranslator uses marshal_context with a UnicodeStringMarshaler to keep its output path buffer
 * alive for one translation. ModuleUninitializer is a lock-guarded stack of handlers that runs
 * newest first when the domain unloads or the process exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

/// <summary>
/// The meta-struct _Ctypevec.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct _Ctypevec
{
    /// <summary>
    /// Size = 32 sets the declared size. The lone long covers only the first 8 bytes, and no
    /// managed member reads the rest.
    /// </summary>
    private long _data;
}

/// <summary>
/// The meta-struct _Cvtvec.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
[UnsafeValueType]
internal struct _Cvtvec
{
    /// <summary>
    /// The int fixes only the leading bytes; Size = 44 gives the total. UnsafeValueType flags the
    /// type to the runtime as an unmanaged buffer.
    /// </summary>
    private int _data;
}

/// <summary>
/// The meta-struct _Collvec.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _Collvec
{
    private long _data;
}

/// <summary>
/// The meta-struct EHExceptionRecord.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct EHExceptionRecord
{
    private long _data;

    /// <summary>
    /// The meta-struct EHExceptionRecord.EHParameters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct EHParameters
    {
        /// <summary>
        /// Declared at 32 bytes, half of the enclosing record's 64.
        /// </summary>
        private long _data;
    }
}

/// <summary>
/// The meta-struct HINSTANCE__.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
    /// <summary>
    /// Four bytes, filled entirely by the int.
    /// </summary>
    private int _data;
}

/// <summary>
/// The meta-struct HWND__.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
    private int _data;
}

/// <summary>
/// The meta-struct HDC__.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HDC__
{
    private int _data;
}

/// <summary>
/// The meta-struct IUnknown.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IUnknown
{
    private long _data;
}

/// <summary>
/// The meta-struct ICorRuntimeHost.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
    private long _data;
}

/// <summary>
/// The meta-struct ICLRRuntimeHost.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICLRRuntimeHost
{
    private long _data;
}

/// <summary>
/// The meta-struct _CUSTOM_SYSTEM_EVENT_TRIGGER_CONFIG.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _CUSTOM_SYSTEM_EVENT_TRIGGER_CONFIG
{
    private long _data;
}

/// <summary>
/// The meta-struct _DEVICE_DSM_DEFINITION.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[UnsafeValueType]
internal struct _DEVICE_DSM_DEFINITION
{
    private int _data;
}

/// <summary>
/// The meta-struct _DEVICE_DATA_SET_RANGE.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct _DEVICE_DATA_SET_RANGE
{
    private long _data;
}

/// <summary>
/// The meta-struct _DEVICE_MANAGE_DATA_SET_ATTRIBUTES.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[UnsafeValueType]
internal struct _DEVICE_MANAGE_DATA_SET_ATTRIBUTES
{
    private int _data;
}

/// <summary>
/// The meta-struct _DEVICE_MANAGE_DATA_SET_ATTRIBUTES_OUTPUT.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[UnsafeValueType]
internal struct _DEVICE_MANAGE_DATA_SET_ATTRIBUTES_OUTPUT
{
    private int _data;
}

/// <summary>
/// Like the named structs above, these blocks have one long field and a declared Size, and no other
/// members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 35)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock35
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock36
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 37)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock37
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 38)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock38
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 39)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock39
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock40
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 41)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock41
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 42)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock42
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 43)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock43
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock44
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 45)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock45
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 46)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock46
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 47)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock47
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 49)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock49
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 50)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock50
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 51)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock51
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock52
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 77)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock77
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 92)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock92
{
    private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 95)]
[NativeCppClass]
[UnsafeValueType]
internal struct OpaqueBlock95
{
    private long _data;
}

/// <summary>
/// Same pattern, with an int field instead of a long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct OpaqueBlock20
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct OpaqueBlock44Int
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct OpaqueBlock20Int
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct OpaqueBlock28
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct OpaqueBlock36Int
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct OpaqueBlock44Int2
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct OpaqueBlock52Int
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct OpaqueBlock12
{
    private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeCopyHandle
{
    private long _data;

    /// <summary>
    /// Both pointers refer to 8-byte handle storage, and NativeModule does all the copying and
    /// destruction. A plain C# assignment of the struct copies its bytes without calling either
    /// method.
    /// </summary>
    [SpecialName]
    public static unsafe void CopyConstruct(NativeCopyHandle* target, NativeCopyHandle* source)
    {
        NativeModule.NativeCopyHandleCopy(target, source);
    }

    [SpecialName]
    public static unsafe void Destroy(NativeCopyHandle* handle)
    {
        NativeModule.NativeCopyHandleDestroy(handle);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeSharedHandle
{
    private long _data;

    /// <summary>
    /// Same pairing as NativeCopyHandle under the names CopyFrom and Release, forwarding to the
    /// shared-handle functions.
    /// </summary>
    [SpecialName]
    public static unsafe void CopyFrom(NativeSharedHandle* target, NativeSharedHandle* source)
    {
        NativeModule.NativeSharedHandleCopy(target, source);
    }

    [SpecialName]
    public static unsafe void Release(NativeSharedHandle* handle)
    {
        NativeModule.NativeSharedHandleDestroy(handle);
    }
}

namespace std
{
    /// <summary>
    /// The meta-struct std::exception_ptr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct exception_ptr
    {
        private long _data;

        /// <summary>
        /// Copies and destroys the 16-byte storage only through NativeModule's exception_ptr
        /// functions.
        /// </summary>
        [SpecialName]
        public static unsafe void CopyConstruct(exception_ptr* target, exception_ptr* source)
        {
            NativeModule.__ExceptionPtrCopy(target, source);
        }

        [SpecialName]
        public static unsafe void Destroy(exception_ptr* ptr)
        {
            NativeModule.__ExceptionPtrDestroy(ptr);
        }
    }
}

namespace msclr.interop
{
    /// <summary>
    /// This is an internal class which is the base class for all marshalling class
    /// templates.
    /// </summary>
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// This implements the marshal_context. It is a class that acts as a collector
    /// for context_nodes. Any context_node added to the marshal_context is disposed
    /// when the marshal_context is disposed, thus preventing memory leaks.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Nodes added here are disposed together when the context is disposed; Translate adds its
        /// path marshaler this way.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// Disposes all the context nodes that have been added to the context.
        /// </summary>
        private void __local_dispose()
        {
            // Walks the list from first to last in insertion order, skipping any item that does
            // not implement IDisposable.
            foreach (object item in this._clean_up_list)
            {
                (item as IDisposable)?.Dispose();
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the explicit Dispose() path frees nodes, since the class has no finalizer.
            if (disposing)
            {
                this.__local_dispose();
            }
        }

        /// <summary>
        /// This implements the IDisposable interface so that the marshal_context is
        /// actually aware when it is being deleted by the user.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class ContextToken
        {
            public ContextToken()
            {
            }
        }
    }

    /// <summary>
    /// This implements the context node that frees an unmanaged character buffer.
    /// </summary>
    internal class UnmanagedBuffer : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void __local_dispose()
        {
            // Passes _ptr to NativeModule.FreeBuffer as it stands, whatever disposing is.
            NativeModule.FreeBuffer(this._ptr);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            this.__local_dispose();
        }

        /// <summary>
        /// This implements the IDispose destructor for this context node.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// This implements the context node that frees (Marshal::FreeHGlobal(_ip)) an unmanaged string.
    /// </summary>
    internal class UnicodeStringMarshaler : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// This allocates the buffer that is owned by this node and hands it to the caller.
        /// </summary>
        /// <param name="_to_object"></param>
        /// <param name="_from_object"></param>
        public unsafe UnicodeStringMarshaler(char** _to_object, string _from_object)
        {
            // StringToHGlobalUni copies the string as UTF-16 with a terminating null; "out.stl"
            // takes 7 characters plus the terminator, 16 bytes. A null string yields IntPtr.Zero,
            // so the caller receives a null pointer.
            IntPtr buffer = Marshal.StringToHGlobalUni(_from_object);
            this._ip = buffer;
            *_to_object = (char*)this._ip.ToPointer();
        }

        /// <summary>
        /// This function releases the memory that is managed by this node.
        /// </summary>
        private void __local_dispose()
        {
            // Skips the free for the zero pointer produced from a null string.
            if (this._ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this._ip);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Frees whatever disposing is.
            this.__local_dispose();
        }

        /// <summary>
        /// This implements the IDisposable interface. Since this node represents
        /// allocated memory this memory should be released.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace b
{
    /// <summary>
    /// Serializable, with the protected constructor that rebuilds the exception from
    /// SerializationInfo.
    /// </summary>
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }

    /// <summary>
    /// Handlers live on the Stack base class, are guarded by the static lock, and run at
    /// DomainUnload or ProcessExit.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;

        /// <summary>
        /// The singleton instance.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool _attemptedEnter = false;
            // Monitor.Enter sets _attemptedEnter only once the lock is taken, so the finally
            // releases only a lock that is held.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref _attemptedEnter);
                // PrepareDelegate prepares the handler in advance so it can run inside the
                // constrained region at unload. Push makes it the next handler to run.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (_attemptedEnter)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock exists before the singleton is built; the constructor takes no lock.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        /// <summary>
        /// Constructor does not acquire the lock.
        /// </summary>
        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler _SingletonDomainUnload0 = new EventHandler(this.SingletonDomainUnload);
            // The same delegate handles both events.
            AppDomain.CurrentDomain.DomainUnload += _SingletonDomainUnload0;
            AppDomain.CurrentDomain.ProcessExit += _SingletonDomainUnload0;
        }

        /// <summary>
        /// PrePrepareMethod asks for this method to be prepared in advance for use in a constrained
        /// execution region.
        /// </summary>
        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool _attemptedEnter = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref _attemptedEnter);
                // A Stack enumerates newest first, so handlers run in reverse order of AddHandler:
                // if A is added and then B, B runs before A. A throwing handler skips the ones
                // after it, but the finally blocks still dispose the enumerator and release the
                // lock. Handlers stay on the stack after they run.
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposableEnumerator = enumerator as IDisposable;
                    disposableEnumerator?.Dispose();
                }
            }
            finally
            {
                if (_attemptedEnter)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}
