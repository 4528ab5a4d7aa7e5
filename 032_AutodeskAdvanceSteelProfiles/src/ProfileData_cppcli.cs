using Autodesk.AdvanceSteel.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace Autodesk.AdvanceSteel.Profiles
{
  public class ProfileTypeSpecificData : IDisposable
  {
    public ProfileTypeSpecificData()
    {
    }

    /// <summary>
    /// Returns the dimension properties that apply to one profile type, in the order the native
    /// list holds them, as a fresh array the caller owns.
    /// </summary>
    public static unsafe ProfileTypeSpecificData.ePropertyType[] getProperties(ProfileType.eProfType profType)
    {
      // The managed profile type is cast straight to the native enum, so both enums must keep
      // identical numeric values or the wrong profile's property list comes back.
      NativeRecord32F* propertyList = Module1.aad((AstProfType.eProfType)profType);
      // The native list begins with its element count stored as an int at offset zero; a count of
      // zero yields an empty array, and a negative count makes the array allocation throw.
      int count = *(int*)propertyList;
      ProfileTypeSpecificData.ePropertyType[] array = new ProfileTypeSpecificData.ePropertyType[count];
      // The loop bound re-reads the count from the native list on every pass instead of using
      // count, so the array length and the number of iterations agree only while that leading int
      // stays unchanged during the copy.
      for (int index = 0; index < *(int*)propertyList; ++index)
      {
        AstProfTypeSpecificData.eProperty* property = Module1.ro(propertyList, index);
        // Each native property is read as a plain int and cast to ePropertyType, so the numeric
        // values in the enum below must match the native property codes one for one; a native code
        // with no matching member still casts without error and shows up as a bare number.
        array[index] = (ProfileTypeSpecificData.ePropertyType)(*(int*)property);
      }
      return array;
    }

    /// <summary>
    /// The attribute lets a corrupted state exception raised while disposing be caught here rather
    /// than only tearing down the process; the body currently releases nothing.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

    public void Dispose()
    {
      Dispose(true);
      // Suppressing finalization after Dispose(true) follows the standard dispose pattern, so a
      // subclass that adds a finalizer will not run its cleanup twice.
      GC.SuppressFinalize((object)this);
    }

    /// <summary>
    /// Each profile family owns its own block of codes, such as 100 for channels and 120 for
    /// extended channels, leaving gaps for later members; these values cross the native boundary,
    /// so existing numbers must never be renumbered.
    /// </summary>
    public enum ePropertyType
    {
      /// <summary>
      /// Zero marks a property with no defined meaning and is also the default value of this enum.
      /// </summary>
      k_UndefinedProperty,
      ChannelHeight = 100, // 0x00000064
      ChannelWidth = 101, // 0x00000065
      ChannelWebThickness = 102, // 0x00000066
      ChannelFlangeThickness = 103, // 0x00000067
      ChannelRadius = 104, // 0x00000068
      ChannelEdge = 105, // 0x00000069
      ChannelHeight1 = 106, // 0x0000006A
      ChannelHeight2 = 107, // 0x0000006B
      ExtendedChannelHeight = 120, // 0x00000078
      ExtendedChannelWidth = 121, // 0x00000079
      ExtendedChannelWebThickness = 122, // 0x0000007A
      ExtendedChannelFlangeThickness = 123, // 0x0000007B
      ExtendedChannelEdge = 124, // 0x0000007C
      ExtendedChannelHeight1 = 125, // 0x0000007D
      ExtendedChannelHeight2 = 126, // 0x0000007E
      ExtendedChannelHeight3 = 127, // 0x0000007F
      ExtendedChannelWidth1 = 128, // 0x00000080
      ExtendedChannelRadius1 = 129, // 0x00000081
      ExtendedChannelRadius2 = 130, // 0x00000082
      ExtendedChannelRadius3 = 131, // 0x00000083
      FlatBarHeight = 140, // 0x0000008C
      FlatBarWidth = 141, // 0x0000008D
      HSectionHeight = 160, // 0x000000A0
      HSectionWidth = 161, // 0x000000A1
      HSectionSlope = 162, // 0x000000A2
      HSectionRadius1 = 163, // 0x000000A3
      HSectionRadius2 = 164, // 0x000000A4
      ISectionHeight = 180, // 0x000000B4
      ISectionWidth = 181, // 0x000000B5
      ISectionWebThickness = 182, // 0x000000B6
      ISectionFlangeThickness = 183, // 0x000000B7
      ISectionRadius1 = 184, // 0x000000B8
      ISectionRadius2 = 185, // 0x000000B9
      ISectionHeight3 = 186, // 0x000000BA
      ISectionSpan1 = 187, // 0x000000BB
      ISectionSpan2 = 188, // 0x000000BC
      ISectionSpan3 = 189, // 0x000000BD
      k_IAsym_h = 200, // 0x000000C8
      k_IAsym_b1 = 201, // 0x000000C9
      k_IAsym_tw = 202, // 0x000000CA
      k_IAsym_tf1 = 203, // 0x000000CB
      k_IAsym_e = 204, // 0x000000CC
      k_IAsym_tf2 = 205, // 0x000000CD
      k_IAsym_b2 = 206, // 0x000000CE
      k_IAsym_r = 207, // 0x000000CF
      k_IAsym_w1 = 208, // 0x000000D0
      k_IAsym_w2 = 209, // 0x000000D1
      k_IAsym_w3 = 210, // 0x000000D2
      KtrHeight = 220, // 0x000000DC
      KtrWidth = 221, // 0x000000DD
      KtrWebThickness = 222, // 0x000000DE
      KtrFlangeThickness = 223, // 0x000000DF
      KtrOffsetX = 224, // 0x000000E0
      KtrOffsetY = 225, // 0x000000E1
      KtrRadius1Up = 226, // 0x000000E2
      KtrRadius2Up = 227, // 0x000000E3
      KtrRadius3Up = 228, // 0x000000E4
      KtrHeight1Up = 229, // 0x000000E5
      KtrHeight2Up = 230, // 0x000000E6
      KtrHeight3Up = 231, // 0x000000E7
      KtrWidth1Up = 232, // 0x000000E8
      KtrWidth2Up = 233, // 0x000000E9
      k_KTR_r1down = 234, // 0x000000EA
      k_KTR_r2down = 235, // 0x000000EB
      k_KTR_r3down = 236, // 0x000000EC
      k_KTR_h1down = 237, // 0x000000ED
      k_KTR_h2down = 238, // 0x000000EE
      k_KTR_h3down = 239, // 0x000000EF
      k_KTR_b1down = 240, // 0x000000F0
      k_KTR_b2down = 241, // 0x000000F1
      AngleHeight = 260, // 0x00000104
      AngleWidth = 261, // 0x00000105
      AngleWebThickness = 262, // 0x00000106
      AngleFlangeThickness = 263, // 0x00000107
      AngleRadius = 264, // 0x00000108
      AngleOffsetX = 265, // 0x00000109
      AngleOffsetY = 266, // 0x0000010A
      AngleHeight1 = 267, // 0x0000010B
      AngleHeight2 = 268, // 0x0000010C
      LippedZHeight = 280, // 0x00000118
      LippedZFlangeWidth1 = 281, // 0x00000119
      LippedZFlangeWidth2 = 282, // 0x0000011A
      LippedZWebThickness = 283, // 0x0000011B
      LippedZFlangeThickness = 284, // 0x0000011C
      LippedZHeight1 = 285, // 0x0000011D
      LippedZHeight2 = 286, // 0x0000011E
      LippedZOffsetX = 287, // 0x0000011F
      LippedZOffsetY = 288, // 0x00000120
      LippedZHeight3 = 289, // 0x00000121
      LippedZWidth1 = 290, // 0x00000122
      LippedZWidth2 = 291, // 0x00000123
      LippedZRadius = 292, // 0x00000124
      PsfHeight = 300, // 0x0000012C
      PsfWidth = 301, // 0x0000012D
      PsfSpacing = 302, // 0x0000012E
      PsfEdge = 303, // 0x0000012F
      PsfSpan1 = 304, // 0x00000130
      k_PSFAsym_h1 = 320, // 0x00000140
      k_PSFAsym_b1 = 321, // 0x00000141
      k_PSFAsym_h2 = 322, // 0x00000142
      k_PSFAsym_b2 = 323, // 0x00000143
      k_PSFAsym_s = 324, // 0x00000144
      k_PSFAsym_e = 325, // 0x00000145
      k_PSFAsym_w1 = 326, // 0x00000146
      k_PSFAsym_w2 = 327, // 0x00000147
      RoundDiameter = 340, // 0x00000154
      RoundThickness = 341, // 0x00000155
      k_Rail_h1 = 360, // 0x00000168
      k_Rail_h2 = 361, // 0x00000169
      k_Rail_h3 = 362, // 0x0000016A
      k_Rail_b1 = 363, // 0x0000016B
      k_Rail_b2 = 364, // 0x0000016C
      k_Rail_b3 = 365, // 0x0000016D
      k_Rail_f1 = 366, // 0x0000016E
      k_Rail_f2 = 367, // 0x0000016F
      k_Rail_f3 = 368, // 0x00000170
      k_Rail_k = 369, // 0x00000171
      k_Rail_e = 370, // 0x00000172
      k_Rail_r = 371, // 0x00000173
      SSectionHeight = 380, // 0x0000017C
      k_Sigma_h = 400, // 0x00000190
      k_Sigma_b = 401, // 0x00000191
      k_Sigma_tw = 402, // 0x00000192
      k_Sigma_tf = 403, // 0x00000193
      k_Sigma_ex = 404, // 0x00000194
      k_Sigma_ey = 405, // 0x00000195
      k_Sigma_b1up = 406, // 0x00000196
      k_Sigma_b2up = 407, // 0x00000197
      k_Sigma_b1down = 408, // 0x00000198
      k_Sigma_b2down = 409, // 0x00000199
      k_Sigma_h1up = 410, // 0x0000019A
      k_Sigma_h2up = 411, // 0x0000019B
      k_Sigma_h3up = 412, // 0x0000019C
      k_Sigma_h1down = 413, // 0x0000019D
      k_Sigma_h2down = 414, // 0x0000019E
      k_Sigma_h3down = 415, // 0x0000019F
      k_Sigma_r = 416, // 0x000001A0
      TSectionHeight = 420, // 0x000001A4
      TSectionWidth = 421, // 0x000001A5
      TSectionWebThickness = 422, // 0x000001A6
      TSectionFlangeThickness = 423, // 0x000001A7
      TSectionRadius1 = 424, // 0x000001A8
      TSectionRadius2 = 425, // 0x000001A9
      TSectionRadius3 = 426, // 0x000001AA
      TSectionEdge = 427, // 0x000001AB
      TSectionHeight3 = 428, // 0x000001AC
      TSectionHeight4 = 429, // 0x000001AD
      TSectionSpan1 = 430, // 0x000001AE
      TSectionSpan2 = 431, // 0x000001AF
      TrSectionHeight = 440, // 0x000001B8
      TrSectionWidth = 441, // 0x000001B9
      TrSectionWebThickness = 442, // 0x000001BA
      TrSectionFlangeThickness = 443, // 0x000001BB
      TrSectionRadius = 444, // 0x000001BC
      TrSectionOffsetX = 445, // 0x000001BD
      TrSectionOffsetY = 446, // 0x000001BE
      TrSectionHeight1 = 447, // 0x000001BF
      TrSectionHeight2 = 448, // 0x000001C0
      TrSectionHeight3 = 449, // 0x000001C1
      TrSectionHeight4 = 450, // 0x000001C2
      TrSectionHeight5 = 451, // 0x000001C3
      TrSectionHeight6 = 452, // 0x000001C4
      TrSectionHeight7 = 453, // 0x000001C5
      TrSectionWidth1 = 454, // 0x000001C6
      TrSectionWidth2 = 455, // 0x000001C7
      TrSectionWidth3 = 456, // 0x000001C8
      TrSectionWidth4 = 457, // 0x000001C9
      USectionHeight = 460, // 0x000001CC
      USectionWidth = 461, // 0x000001CD
      USectionWebThickness = 462, // 0x000001CE
      USectionFlangeThickness = 463, // 0x000001CF
      USectionRadius1 = 464, // 0x000001D0
      USectionRadius2 = 465, // 0x000001D1
      USectionHeight3 = 466, // 0x000001D2
      USectionHeight4 = 467, // 0x000001D3
      USectionEdge = 468, // 0x000001D4
      USectionSpan1 = 469, // 0x000001D5
      WSectionHeight = 520, // 0x00000208
      WSectionWidth = 521, // 0x00000209
      WSectionWebThickness = 522, // 0x0000020A
      WSectionFlangeThickness = 523, // 0x0000020B
      WSectionRadius1 = 524, // 0x0000020C
      WSectionRadius2 = 525, // 0x0000020D
      WSectionRadius3 = 526, // 0x0000020E
      WSectionEdgeZ = 527, // 0x0000020F
      WSectionEdgeY = 528, // 0x00000210
      WSectionSpan1 = 529, // 0x00000211
      WSectionSpan2 = 530, // 0x00000212
      WSectionSpan3 = 531, // 0x00000213
      ZSectionHeight = 540, // 0x0000021C
      ZSectionWidth = 541, // 0x0000021D
      ZSectionWebThickness = 542, // 0x0000021E
      ZSectionFlangeThickness = 543, // 0x0000021F
      ZSectionRadius1 = 544, // 0x00000220
      ZSectionRadius2 = 545, // 0x00000221
      ZSectionSpan1 = 546, // 0x00000222
      ZgSectionHeight = 560, // 0x00000230
      ZgSectionWidth = 561, // 0x00000231
      ZgSectionSpacing = 562, // 0x00000232
      ZgSectionHeight1 = 563, // 0x00000233
      ZgSectionHeight2 = 564, // 0x00000234
      ZgSectionRadius = 565, // 0x00000235
      ZkSectionHeight = 580, // 0x00000244
      ZkSectionWidth = 581, // 0x00000245
      ZkSectionSpacing = 582, // 0x00000246
      ZkSectionHeight2 = 583, // 0x00000247
      ZpSectionHeight = 600, // 0x00000258
      ZpSectionWidth = 601, // 0x00000259
      ZpSectionSpacing = 602, // 0x0000025A
      ZpSectionHeight1 = 603, // 0x0000025B
      ZpSectionWidth1 = 604, // 0x0000025C
      ZpSectionWidth2 = 605, // 0x0000025D
      ZpSectionWidth3 = 606, // 0x0000025E
      ZpSectionOffsetX = 607, // 0x0000025F
      ZpSectionOffsetY = 608, // 0x00000260
    }
  }
}

namespace NativeModule
{
  /// <summary>
  /// Raised when the native module fails to load; serializable so it can cross application domain
  /// boundaries.
  /// </summary>
  [Serializable]
  internal class ModuleLoadException : Exception
  {
    /// <summary>
    /// Text that precedes the report when a second exception occurs while the first load failure is
    /// still being handled.
    /// </summary>
    public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

    protected ModuleLoadException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    { }

    public ModuleLoadException(string message, Exception innerException)
      : base(message, innerException)
    { }

    public ModuleLoadException(string message)
      : base(message)
    { }
  }

  /// <summary>
  /// Carries both the primary load failure, as InnerException, and a later failure raised while
  /// handling it, as NestedException, so neither is lost.
  /// </summary>
  [Serializable]
  internal class ModuleLoadExceptionHandlerException : ModuleLoadException
  {
    private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

    private Exception _nestedException;

    public Exception NestedException
    {
      get
      {
        return this._nestedException;
      }
      set
      {
        this._nestedException = value;
      }
    }

    protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // The key must match the one written in GetObjectData, or deserialization throws because the
      // entry is missing.
      this.NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
    }

    public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
      : base(message, innerException)
    {
      this.NestedException = nestedException;
    }

    public override string ToString()
    {
      // A missing inner or nested exception becomes an empty string so the format call always gets
      // four non-null arguments.
      string str3 = !(this.InnerException != (Exception)null) ? string.Empty : this.InnerException.ToString();
      string nestedText = this.NestedException != null ? this.NestedException.ToString() : string.Empty;
      object[] args = new object[4];
      // The runtime type goes first so that derived types still name themselves in the report.
      args[0] = this.GetType();
      args[1] = this.Message != null ? this.Message : string.Empty;
      args[2] = str3 != null ? str3 : string.Empty;
      args[3] = nestedText != null ? nestedText : string.Empty;
      // Output places the type and message, then the primary exception between its markers, then
      // the nested exception between its own markers.
      return string.Format(formatString, args);
    }

    [SecurityCritical]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      Type ofType = typeof(Exception);
      Exception nestedException = this.NestedException;
      // The declared type is Exception so a null nested exception still serializes and reads back
      // as null.
      info.AddValue("NestedException", (object)nestedException, ofType);
    }
  }

  /// <summary>
  /// Holds handlers that must run when the application domain unloads or the process exits; being a
  /// stack, the handler added last runs first.
  /// </summary>
  internal class ModuleUninitializer : Stack
  {
    /// <summary>
    /// One static lock guards both adding handlers and running them, so no handler can be pushed
    /// while the unload pass is enumerating the stack.
    /// </summary>
    private static object @lock;
    internal static ModuleUninitializer _ModuleUninitializer;

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        // Entering the lock inside the try with a lockTaken flag lets the finally release the lock
        // only if it was actually acquired, even when an asynchronous exception strikes mid-entry.
        Monitor.Enter(@lock, ref lockTaken);
        // Preparing the delegate ahead of time compiles it up front, so running it later during
        // unload does not need to compile code when memory may be short.
        RuntimeHelpers.PrepareDelegate((Delegate)handler);
        this.Push((object)handler);
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(@lock);
      }
    }

    [SecurityCritical]
    static ModuleUninitializer()
    {
      // The lock must exist before the singleton is built, because its constructor subscribes to
      // events that take this lock.
      @lock = new object();
      _ModuleUninitializer = new ModuleUninitializer();
    }

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
      EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
      // Subscribing to both events covers a domain unload and a plain process exit, since the
      // default domain raises only ProcessExit.
      AppDomain.CurrentDomain.DomainUnload += eventHandler;
      AppDomain.CurrentDomain.ProcessExit += eventHandler;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);
        // The stack enumerator yields the most recently pushed handler first, so modules shut down
        // in the reverse of their registration order.
        IEnumerator enumerator = this.GetEnumerator();
        try
        {
          // If one handler throws, the remaining handlers do not run, though the lock is still
          // released.
          while (enumerator.MoveNext())
            ((EventHandler)enumerator.Current)(source, arguments);
        }
        finally
        {
          IDisposable disposable = enumerator as IDisposable;
          if (disposable != null)
            disposable.Dispose();
        }
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(@lock);
      }
    }
  }
}

[StructLayout(LayoutKind.Sequential, Size = 34)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeRecord34
{
  private long _data;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 35)]
internal struct NativeRecord35
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeRecord36
{
  private long _data;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 37)]
internal struct NativeRecord37
{
  private long _data;
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 38)]
internal struct NativeRecord38
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 39)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeRecord39
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeRecord40
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 41)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeRecord41
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 42)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeRecord42
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 43)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeRecord43
{
  private long _data;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 47)]
internal struct NativeRecord47
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct NativeRecord20
{
  private int _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeRecord28
{
  private int _data;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct NativeRecord12
{
  private int _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeRecord32A
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct NativeRecord32B
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct NativeRecord32C
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct NativeRecord32D
{
  private long _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeRecord32E
{
  private long _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeRecord32F
{
  private long _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeRecord32G
{
  private long _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeRecord32H
{
  private long _data;
}

#if false // a repeat: 036's fuller AstCS3d and 013's copies of the five geometry structs below build (stubs/NativeGeometry)
/// <summary>
/// Size must stay at 136 bytes to match the native coordinate-system layout that is passed by
/// pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 136)]
[NativeCppClass]
[UnsafeValueType]
internal struct AstCS3d
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
internal struct AstGeomExtents
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 128)]
[NativeCppClass]
[UnsafeValueType]
internal struct AstGeomMatrix3d
{
  private double _data;
}

[StructLayout(LayoutKind.Sequential, Size = 128)]
[NativeCppClass]
internal struct AstGeomPlane
{
  private long _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 144)]
internal struct AstGeomPolyline3d
{
  private long _data;
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct AstGeomVector3d
{
  private long _data;
}
#endif

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct AstMemFiler
{
  private long _data;
}

[CLSCompliant(false)]
[StructLayout(LayoutKind.Sequential, Size = 144)]
[NativeCppClass]
public partial struct AstProfCalcVal
{
  private double _data;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
[CLSCompliant(false)]
public partial struct AstProfGapCollection
{
  private long _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 96)]
[CLSCompliant(false)]
public struct AstProfSectVal
{
  private double _data;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
public partial struct AstProfStaticsVal
{
  private double _data;
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 296)]
[CLSCompliant(false)]
public partial struct AstProfType
{
  private long _data;
}

/// <summary>
/// Every profile type struct shares the 304-byte size, while each nested SectIData size differs
/// according to how many section values that profile stores.
/// </summary>
[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 304)]
public struct AstProfTypeC
{
  private long _data;

  [UnsafeValueType]
  [NativeCppClass]
  [CLSCompliant(false)]
  [StructLayout(LayoutKind.Sequential, Size = 64)]
  public struct SectIData
  {
    private double _data;
  }
}

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[NativeCppClass]
public struct AstProfTypeCEx
{
  private long _data;

  [UnsafeValueType]
  [StructLayout(LayoutKind.Sequential, Size = 96)]
  [NativeCppClass]
  [CLSCompliant(false)]
  public struct SectIData
  {
    private double _data;
  }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 240)]
[CLSCompliant(false)]
public partial struct AstProfTypeDSTVValues
{
  private long _data;
}

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[NativeCppClass]
public struct AstProfTypeF
{
  private long _data;

  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [UnsafeValueType]
  [NativeCppClass]
  [CLSCompliant(false)]
  public struct SectIData
  {
    private double _data;
  }
}

[StructLayout(LayoutKind.Sequential, Size = 304)]
[UnsafeValueType]
[NativeCppClass]
public struct AstProfTypeH
{
  private long _data;

  [StructLayout(LayoutKind.Sequential, Size = 40)]
  [UnsafeValueType]
  [NativeCppClass]
  [CLSCompliant(false)]
  public struct SectIData
  {
    private double _data;
  }
}

[StructLayout(LayoutKind.Sequential, Size = 304)]
[NativeCppClass]
[UnsafeValueType]
public struct AstProfTypeI
{
  private long _data;

  [UnsafeValueType]
  [CLSCompliant(false)]
  [StructLayout(LayoutKind.Sequential, Size = 80)]
  [NativeCppClass]
  public struct SectIData
  {
    private double _data;
  }
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 304)]
public struct AstProfTypeIAsym
{
  private long _data;

  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 88)]
  [UnsafeValueType]
  [CLSCompliant(false)]
  public struct SectIData
  {
    private double _data;
  }
}

[StructLayout(LayoutKind.Sequential, Size = 304)]
[UnsafeValueType]
[NativeCppClass]
public struct AstProfTypeKTR
{
  private long _data;

  [UnsafeValueType]
  [StructLayout(LayoutKind.Sequential, Size = 176)]
  [NativeCppClass]
  [CLSCompliant(false)]
  public struct SectIData
  {
    private double _data;
  }
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 304)]
public struct AstProfTypeLA
{
  private long _data;

  [UnsafeValueType]
  [CLSCompliant(false)]
  [StructLayout(LayoutKind.Sequential, Size = 72)]
  [NativeCppClass]
  public struct SectIData
  {
    private double _data;
  }
}

[StructLayout(LayoutKind.Sequential, Size = 304)]
[UnsafeValueType]
[NativeCppClass]
public struct AstProfTypeLZ
{
  private long _data;

  [CLSCompliant(false)]
  [StructLayout(LayoutKind.Sequential, Size = 104)]
  [UnsafeValueType]
  [NativeCppClass]
  public struct SectIData
  {
    private double _data;
  }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[UnsafeValueType]
public struct AstProfTypePSF
{
  private long _data;

  [NativeCppClass]
  [CLSCompliant(false)]
  [UnsafeValueType]
  [StructLayout(LayoutKind.Sequential, Size = 40)]
  public struct SectIData
  {
    private double _data;
  }
}

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[NativeCppClass]
public struct AstProfTypePSFAsym
{
  private long _data;

  [NativeCppClass]
  [CLSCompliant(false)]
  [UnsafeValueType]
  [StructLayout(LayoutKind.Sequential, Size = 64)]
  public struct SectIData
  {
    private double _data;
  }
}

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 304)]
public struct AstProfTypeR
{
  private long _data;

  [UnsafeValueType]
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  [CLSCompliant(false)]
  public struct SectIData
  {
    private double _data;
  }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[UnsafeValueType]
public struct AstProfTypeRail
{
  private long _data;

  [UnsafeValueType]
  [CLSCompliant(false)]
  [StructLayout(LayoutKind.Sequential, Size = 96)]
  [NativeCppClass]
  public struct SectIData
  {
    private double _data;
  }
}

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[NativeCppClass]
public struct AstProfTypeS
{
  private long _data;

  [CLSCompliant(false)]
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 8)]
  public struct SectIData
  {
    private double _data;
  }
}

[StructLayout(LayoutKind.Sequential, Size = 304)]
[UnsafeValueType]
[NativeCppClass]
public struct AstProfTypeSigma
{
  private long _data;

  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 136)]
  [CLSCompliant(false)]
  [UnsafeValueType]
  public struct SectIData
  {
    private double _data;
  }
}
