/*
 * Declares fixed-size opaque value types, the exceptions used to report a failed load of a C++
 * module, and a single process-wide stack of cleanup handlers. ModuleUninitializer creates its one
 * instance when the type is initialized, hooks the current AppDomain's DomainUnload and
 * ProcessExit events, and on either event runs every handler pushed through AddHandler, most
 * recently added first, under a shared lock. ModuleLoadExceptionHandlerException carries a second
 * exception beside the inner one, keeps it through serialization, and prints both in ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Threading;

/// <summary>
/// StructLayout Size fixes the byte size of each blob; the single private field only sets alignment
/// and is never read, so the bytes stay opaque to managed code.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeBlob12
{
  private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct NativeBlob28
{
  private int data;
}

/// <summary>
/// From here on the blobs use a long field, giving eight-byte alignment, and carry UnsafeValueType,
/// which flags them as holding an unmanaged buffer that could overflow.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 31)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob31
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob32
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 33)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob33
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 34)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob34
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 203)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob203
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 35)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob35
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 207)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob207
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 215)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob215
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob36
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 37)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob37
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 38)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob38
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 39)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob39
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob40
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 41)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob41
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 42)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob42
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 43)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob43
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob44
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 45)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob45
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 46)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob46
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 47)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob47
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob48
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 49)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob49
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 50)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob50
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 51)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob51
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob52
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 53)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob53
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 54)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob54
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 55)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob55
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob56
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 57)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob57
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 58)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob58
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 59)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob59
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 60)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob60
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 61)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob61
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 62)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob62
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 63)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob63
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 65)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob65
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 66)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob66
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 73)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob73
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 74)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob74
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 90)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBlob90
{
  private long data;
}


namespace ModuleLoading
{
  [Serializable]
  internal class ModuleLoadException : Exception
  {
    /// <summary>
    /// Fixed text that callers can prefix to a message when a second failure happens while the
    /// first load failure is being handled.
    /// </summary>
    public const string Nested =
        "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

    protected ModuleLoadException(
        SerializationInfo info,
        StreamingContext context)
        : base(info, context)
    {}

    public ModuleLoadException(
        string message,
        Exception innerException)
        : base(message, innerException)
    {}

    public ModuleLoadException(string message)
        : base(message)
    {}
  }
}

namespace ModuleLoading
{
  /// <summary>
  /// Adds NestedException to the base exception so that both the original load failure and the
  /// failure raised while handling it are kept.
  /// </summary>
  [Serializable]
  internal class ModuleLoadExceptionHandlerException : ModuleLoadException
  {
    private Exception nestedException;

    /// <summary>
    /// Placeholders are filled in ToString as 0 the exception type, 1 the message, 2 the inner
    /// exception text and 3 the nested exception text.
    /// </summary>
    private const string formatString =
        "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n" +
        "--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

    protected ModuleLoadExceptionHandlerException(
        SerializationInfo info,
        StreamingContext context)
        : base(info, context)
    {
      // The key read here must match the one written in GetObjectData, or deserialization cannot
      // restore the nested exception.
      NestedException =
          (Exception)info.GetValue("NestedException", typeof(Exception));
    }

    public ModuleLoadExceptionHandlerException(
        string message,
        Exception innerException,
        Exception nestedException)
        : base(message, innerException)
    {
      NestedException = nestedException;
    }

    public Exception NestedException
    {
      set { nestedException = value; }
      get { return nestedException; }
    }

    /// <summary>
    /// Null inner, nested or message values become empty strings, so the formatted text keeps its
    /// section markers even when a part is absent.
    /// </summary>
    public override string ToString()
    {
      string innerString;
      if (InnerException != null)
      {
        innerString = InnerException.ToString();
      }
      else
      {
        innerString = string.Empty;
      }

      string nestedString;
      if (NestedException != null)
      {
        nestedString = NestedException.ToString();
      }
      else
      {
        nestedString = string.Empty;
      }

      return string.Format(formatString, GetType(),
          Message != null ? Message : string.Empty,
          innerString,
          nestedString);
    }

    /// <summary>
    /// Calls the base first so the standard exception fields are stored, then adds the nested
    /// exception under its own key.
    /// </summary>
    [SecurityCritical]
    public override void GetObjectData(
        SerializationInfo info,
        StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("NestedException", NestedException, typeof(Exception));
    }
  }
}

namespace ModuleLoading
{
  /// <summary>
  /// Inherits a non-generic Stack so handlers are stored in push order and enumerated from the top,
  /// meaning the last handler added runs first.
  /// </summary>
  internal class ModuleUninitializer : System.Collections.Stack
  {
    /// <summary>
    /// Static lock object shared by AddHandler and SingletonDomainUnload, so pushing a handler
    /// cannot interleave with the unload loop.
    /// </summary>
    private static System.Object @lock = new object();

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
      // One delegate is attached to both DomainUnload and ProcessExit, so the same handler list
      // serves either way the domain ends.
      EventHandler function = SingletonDomainUnload;
      AppDomain.CurrentDomain.DomainUnload += function;
      AppDomain.CurrentDomain.ProcessExit += function;
    }

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
      // lockTaken starts false and is set only when Monitor.Enter succeeds, so the finally
      // releases the lock only if it was actually acquired.
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);
        // Prepares the handler ahead of time so it is ready to run inside the constrained region
        // used during unload.
        RuntimeHelpers.PrepareDelegate(handler);
        Push(handler);
      }
      finally
      {
        if (lockTaken) Monitor.Exit(@lock);
      }
    }

    [PrePrepareMethod]
    [SecurityCritical]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);

        // Enumerating the stack visits handlers from newest to oldest; any exception thrown by a
        // handler leaves the loop and skips the handlers after it.
        foreach (EventHandler handler in this)
        {
          handler(source, arguments);
        }
      }
      finally
      {
        if (lockTaken) Monitor.Exit(@lock);
      }
    }
    /// <summary>
    /// The static initializer builds the only instance, since the constructor is private, and that
    /// construction is what subscribes to the unload events.
    /// </summary>
    internal static ModuleUninitializer _ModuleUninitializer =
        new ModuleUninitializer();
  }

}
