using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Profiles;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

namespace Autodesk.AdvanceSteel.AutoConnection
{
	public partial class AutoConnection : IDisposable
	{
		protected unsafe AstAutoConnection* m_pNative;

		/// <summary>
		/// Native cleanup runs only on the explicit Dispose path. A finalizer call with disposing
		/// false releases nothing here.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				nu();
			}
		}

		public unsafe void Dispose()
		{
			this.Dispose(true);
			// The native object has already been released, so finalization is suppressed to avoid
			// a second cleanup pass.
			GC.SuppressFinalize(this);
		}
	}

	public partial class AutoConnectionDescriptor : IDisposable
	{
		public enum SectionCSDepend
		{
			CSIndep,
			CSSymmetric,
			CSDep
		}
		protected unsafe AstConnGeomDesc* m_pNative;

		protected unsafe AutoConnectionDescriptor()
		{
			this.m_pNative = (AstConnGeomDesc*)((void*)0);
		}

		public virtual unsafe FilerObject.eObjectType ObjectType
		{
			get
			{
				// When the native pointer is null, every accessor in these wrappers does nothing
				// or returns a default; none of them throws. Here the default is the zero value of
				// eObjectType.
				AstConnGeomDesc* pNative = this.m_pNative;
				FilerObject.eObjectType @object;
				if (pNative != null)
				{
					@object = (FilerObject.eObjectType)Module1.lk(pNative);
				}
				else
				{
					@object = default(FilerObject.eObjectType);
				}
				// KeepAlive keeps this wrapper reachable until the native call has returned.
				// Without it, the wrapper could be collected while native code is still using its
				// pointer.
				GC.KeepAlive(this);
				return @object;
			}
			set
			{
				AstConnGeomDesc* pNative = this.m_pNative;
				if (pNative != null)
				{
					Module1.lj(pNative, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe AstConnGeomDesc* Native
		{
			get
			{
				return this.m_pNative;
			}
			set
			{
				// The native routine receives both the current pointer and the new one, so
				// replacing the pointer goes through native code rather than a plain field store.
				Module1.ku(this.m_pNative, value);
				GC.KeepAlive(this);
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				nv();
			}
		}

		public unsafe void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	public partial class ConnectionZone : IDisposable
	{
		/// <summary>
		/// These values are cast directly to and from the native zone id, so members must not be
		/// reordered or renumbered. ZoneResult.eZoneId uses the same numbering.
		/// </summary>
		public enum ZoneId
		{
			Unknown = -1,
			Start,
			End,
			Line,
			Polyline
		}
		protected unsafe AstConnectionZone* m_pNative;

		protected unsafe ConnectionZone()
		{
			this.m_pNative = (AstConnectionZone*)((void*)0);
		}

		public unsafe void AddGroup(ZonesGroup pZonesGroup)
		{
			AstConnectionZone* pNative = this.m_pNative;
			if (pNative != null)
			{
				// Only the group's native pointer is passed. A null pZonesGroup throws here before
				// any native call, but only when this zone has a native object.
				Module1.ng(pNative, pZonesGroup.Native);
			}
			GC.KeepAlive(this);
		}

		public unsafe void RemoveGroup(ZonesGroup pZonesGroup)
		{
			AstConnectionZone* pNative = this.m_pNative;
			if (pNative != null)
			{
				Module1.nf(pNative, pZonesGroup.Native);
			}
			GC.KeepAlive(this);
		}

		public unsafe Extents GeomExtents
		{
			set
			{
				AstConnectionZone* pNative = this.m_pNative;
				if (pNative != null)
				{
					Module1.nc(pNative, (AstGeomExtents*)(void*)value.Native);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe ConnectionZone.ZoneId Key
		{
			get
			{
				// The -1 start value means a missing native object reads back as ZoneId.Unknown.
				int result = -1;
				AstConnectionZone* pNative = this.m_pNative;
				if (pNative != null)
				{
					result = (int)Module1.ln(pNative);
				}
				GC.KeepAlive(this);
				return (ConnectionZone.ZoneId)result;
			}
			set
			{
				AstConnectionZone* pNative = this.m_pNative;
				if (pNative != null)
				{
					// The cast relies on ZoneId having the same numeric values as the native
					// eZoneId, with Unknown = -1 and Start = 0 onward. Reordering either enum
					// would break this mapping.
					Module1.nb(pNative, (AstConnectionZone.eZoneId)value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe double Limits
		{
			get
			{
				AstConnectionZone* pNative = this.m_pNative;
				double result;
				if (pNative != null)
				{
					result = Module1.na(pNative);
				}
				else
				{
					result = 0.0;
				}
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				AstConnectionZone* pNative = this.m_pNative;
				if (pNative != null)
				{
					Module1.mz(pNative, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe int ObjectContainsUserChanges
		{
			get
			{
				int result = 0;
				AstConnectionZone* pNative = this.m_pNative;
				if (pNative != null)
				{
					result = Module1.my(pNative);
				}
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				AstConnectionZone* pNative = this.m_pNative;
				if (pNative != null)
				{
					Module1.mx(pNative, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe AstConnectionZone* Native
		{
			get
			{
				return this.m_pNative;
			}
			set
			{
				// The replacement goes through native code with the old and new pointers, as in
				// the other wrappers. Assigning m_pNative directly would skip that call.
				Module1.mw(this.m_pNative, value);
				GC.KeepAlive(this);
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				oo();
			}
		}

		public unsafe void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	public partial class ZonesGroup : IDisposable
	{
		protected unsafe AstZonesGroup* m_pNative;

		public unsafe void AddConnectionZone(ConnectionZone pConnectionZone)
		{
			AstZonesGroup* pNative = this.m_pNative;
			if (pNative != null)
			{
				Module1.nt(pNative, pConnectionZone.Native);
			}
			GC.KeepAlive(this);
		}

		public unsafe void AddZones(ZonesGroup pZonesGroup)
		{
			AstZonesGroup* pNative = this.m_pNative;
			if (pNative != null)
			{
				// This passes the other group's native pointer directly. A null argument throws
				// NullReferenceException.
				Module1.ns(pNative, pZonesGroup.m_pNative);
			}
			GC.KeepAlive(this);
		}

		public unsafe void Sort()
		{
			AstZonesGroup* pNative = this.m_pNative;
			if (pNative != null)
			{
				Module1.nr(pNative);
			}
			GC.KeepAlive(this);
		}

		public unsafe int Index
		{
			get
			{
				// A missing native group reads back as index -1.
				int result = -1;
				AstZonesGroup* pNative = this.m_pNative;
				if (pNative != null)
				{
					result = Module1.nq(pNative);
				}
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				AstZonesGroup* pNative = this.m_pNative;
				if (pNative != null)
				{
					Module1.np(pNative, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe AstZonesGroup* Native
		{
			get
			{
				return this.m_pNative;
			}
			set
			{
				// As with the other Native setters, the current pointer is handed to native code
				// together with the new one.
				Module1.no(this.m_pNative, value);
				GC.KeepAlive(this);
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				op();
			}
		}

		public unsafe void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

/// <summary>
/// Only the declared Size sets the layout. The single field carries no data read by this code, and
/// the size must stay in step with the native type that pointers to it address.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 128)]
public struct AstConnectionZoneNode
{
	private long _dummy;

	/// <summary>
	/// Releases the native object behind the pointer. Callers must not use the pointer afterwards.
	/// </summary>
	[SpecialName]
	public static unsafe void ReleaseNative(AstConnectionZoneNode* native)
	{
		Module1.mg(native);
	}
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 128)]
public struct AstConnectionZoneVolume
{
	private long _dummy;

	[SpecialName]
	public static unsafe void ReleaseNative(AstConnectionZoneVolume* native)
	{
		Module1.mh(native);
	}
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 136)]
internal struct AstCS3d
{
	private long _dummy;

	[SpecialName]
	public static unsafe void ReleaseNative(AstCS3d* native)
	{
		Module1.lg(native);
	}
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleA
{
	private long _dummy;

	[SpecialName]
	public static unsafe void ReleaseNative(NativeHandleA* native)
	{
		Module1.gb(native);
	}
}

#if false // a repeat: 031's AstString (src/AstString.cs) copy builds
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct AstString
{
	private long _dummy;

	[SpecialName]
	public static unsafe void ReleaseNative(AstString* native)
	{
		Module1.ks(native);
	}
}
#endif

namespace Autodesk.AdvanceSteel.AutoConnection
{
	public class ZoneResult
	{
		/// <summary>
		/// This enum follows the numbering of ConnectionZone.ZoneId, where -1 means unknown.
		/// </summary>
		public enum eZoneId
		{
			kUnknown = -1,
			kStart,
			kEnd,
			kLine,
			kPolyline
		}
		protected int m_nDescIdx;

		protected ZoneResult.eZoneId m_nZoneId;

		public int DescIndex
		{
			get
			{
				return this.m_nDescIdx;
			}
			set
			{
				this.m_nDescIdx = value;
			}
		}

		public ZoneResult.eZoneId ZoneId
		{
			get
			{
				return this.m_nZoneId;
			}
			set
			{
				this.m_nZoneId = value;
			}
		}

		public ZoneResult(int nDescIdx, ZoneResult.eZoneId nZoneId)
		{
			this.m_nDescIdx = nDescIdx;
			this.m_nZoneId = nZoneId;
		}

		/// <summary>
		/// The defaults are index -1 and kUnknown, meaning the result points at no descriptor and
		/// no zone.
		/// </summary>
		public ZoneResult()
		{
			this.m_nDescIdx = -1;
			this.m_nZoneId = ZoneResult.eZoneId.kUnknown;
		}
	}

	public class AutoConnectionUtilities
	{
		public unsafe static void Release()
		{
			Module1.mb();
		}

		/// <summary>
		/// Merges every pair of groups that interact and returns the survivors in their original
		/// order. Each group at i absorbs each later group j that interacts with it. After each
		/// join the absorbing group has grown, so later j values are tested against the joined
		/// group. The input array is changed in place: absorbed slots are set to null.
		/// </summary>
		public static ZoneResult[][] MergeGroups(ZoneResult[][] groups)
		{
			int mergedCount = 0;
			for (int i = 0; i < groups.Length; i++)
			{
				// Null slots are never paired, whether they came in as null or were absorbed
				// earlier in this loop.
				if (null == groups[i])
				{
					continue;
				}
				for (int j = i + 1; j < groups.Length; j++)
				{
					ZoneResult[] other = groups[j];
					if (null != other && Module1.GroupsInteract(groups[i], other))
					{
						// The joined group replaces slot i, and slot j is cleared so the outer
						// loop skips it. Each merge therefore removes exactly one slot, which is
						// why mergedCount sets the result length below.
						groups[i] = Module1.JoinGroups(groups[i], groups[j]);
						groups[j] = null;
						mergedCount++;
					}
				}
			}
			// For example, with 4 groups where group 0 interacts with groups 1 and 3, mergedCount
			// is 2. The result then holds 2 groups: the joined group 0 and the untouched group 2.
			ZoneResult[][] result = new ZoneResult[groups.Length - mergedCount][];
			int index = 0;
			// This copies the non-null slots in ascending index order, so a merged group keeps the
			// position of its lowest-indexed member.
			for (int i = 0; i < groups.Length; i++)
			{
				ZoneResult[] group = groups[i];
				if (null != group)
				{
					result[index] = group;
					index++;
				}
			}
			return result;
		}
	}
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 30), UnsafeValueType]
internal struct NativeHandleB
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 36), UnsafeValueType]
internal struct NativeHandleC
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 38)]
internal struct NativeHandleD
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct NativeHandleE
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 42), UnsafeValueType]
internal struct NativeHandleF
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 44), UnsafeValueType]
internal struct NativeHandleG
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 46)]
internal struct NativeHandleH
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 47), UnsafeValueType]
internal struct NativeHandleI
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct NativeHandleJ
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 49), UnsafeValueType]
internal struct NativeHandleK
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 50)]
internal struct NativeHandleL
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct NativeHandleM
{
	private int _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeHandleN
{
	private int _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct NativeHandleO
{
	private int _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleP
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleQ
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleR
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleS
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleT
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleU
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleV
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleW
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct NativeHandleX
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 168)]
public struct AstAutoConnection
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 944)]
internal struct AstBeamConnGeomDesc
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 544)]
internal struct AstConcreteBeamConnGeomDesc
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 320)]
public struct AstConnGeomDesc
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 128)]
public partial struct AstConnectionZone
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct AstDbHandle
{
	private long _dummy;
}

#if false // a repeat: the object core's (stubs/NativeObjects) copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct AstDbObjectId
{
	private long _dummy;
}
#endif

#if false // a repeat: the object core's (stubs/NativeObjects) copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 664)]
internal struct AstFilerObject
{
	private long _dummy;
}
#endif

#if false // a repeat: 013's (stubs/NativeGeometry) copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct AstGeomExtents
{
	private long _dummy;
}
#endif

#if false // a repeat: 013's (stubs/NativeGeometry) copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 96)]
internal struct AstGeomLineSeg3d
{
	private long _dummy;
}
#endif

#if false // a repeat: 013's (stubs/NativeGeometry) copy builds
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 128)]
internal struct AstGeomMatrix3d
{
	private double _dummy;
}
#endif

#if false // a repeat: 013's (stubs/NativeGeometry) copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct AstGeomPoint3d
{
	private double _dummy;
}
#endif

#if false // a repeat: 013's (stubs/NativeGeometry) copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 144)]
internal struct AstGeomPolyline3d
{
	private long _dummy;
}
#endif

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 2000)]
internal struct AstGroupedAutoConObj
{
	private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 544)]
internal struct AstLinearElemConnGeomDesc
{
	private long _dummy;
}

#if false // a repeat: 032's (src/ProfileData_cppcli.cs) copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 240)]
internal struct AstProfTypeDSTVValues
{
	private long _dummy;
}
#endif

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 592)]
internal struct AstSurfaceElemConnGeomDesc
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 48)]
public struct AstZonesGroup
{
	private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct EHExceptionRecord
{
	private long _dummy;
}

#if false // a repeat: 013's copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICLRRuntimeHost
{
	private long _dummy;
}
#endif

#if false // a repeat: 013's copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICorRuntimeHost
{
	private long _dummy;
}
#endif

#if false // a repeat: 013's copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct IUnknown
{
	private long _dummy;
}
#endif

#if false // a repeat: 013's copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _EXCEPTION_POINTERS
{
	private long _dummy;
}
#endif

#if false // a repeat: 013's copy builds
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
	private int _dummy;
}
#endif

#if false // a repeat: 013's copy builds
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16), UnsafeValueType]
internal struct __s_GUID
{
	private int _dummy;
}
#endif

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct __std_exception_data
{
	private long _dummy;
}

namespace Autodesk.AdvanceSteel.AutoConnection
{
	public class BeamAutoConnectionDescriptor : AutoConnectionDescriptor
	{
		/// <summary>
		/// This reinterprets the descriptor as a linear-element layout. It is only meaningful when
		/// m_pNative was created as a beam-type descriptor. A null line is ignored without any
		/// error.
		/// </summary>
		public unsafe void SetLine(LineSeg3d value)
		{
			if (this.m_pNative != null && value != null)
			{
				Module1.mr((AstLinearElemConnGeomDesc*)this.m_pNative, (AstGeomLineSeg3d*)value.Native);
			}
			GC.KeepAlive(this);
		}

		public unsafe ProfileDSTVValues.eDSTVType DSTVType
		{
			get
			{
				// A missing native descriptor reads back as -1 cast to eDSTVType.
				int result = -1;
				AstConnGeomDesc* pNative = this.m_pNative;
				if (pNative != null)
				{
					result = (int)Module1.mm((AstBeamConnGeomDesc*)pNative);
				}
				GC.KeepAlive(this);
				return (ProfileDSTVValues.eDSTVType)result;
			}
			set
			{
				AstConnGeomDesc* pNative = this.m_pNative;
				if (pNative != null)
				{
					Module1.ml((AstBeamConnGeomDesc*)pNative, value);
				}
				GC.KeepAlive(this);
			}
		}

		public unsafe double AngleForWebTest
		{
			get
			{
				AstConnGeomDesc* pNative = this.m_pNative;
				double result;
				if (pNative != null)
				{
					result = Module1.mk((AstBeamConnGeomDesc*)pNative);
				}
				else
				{
					result = 0.0;
				}
				GC.KeepAlive(this);
				return result;
			}
			set
			{
				AstConnGeomDesc* pNative = this.m_pNative;
				if (pNative != null)
				{
					Module1.mj((AstBeamConnGeomDesc*)pNative, value);
				}
				GC.KeepAlive(this);
			}
		}
	}
}
namespace Autodesk.AdvanceSteel.AutoConnection
{
	public class ConcreteBeamAutoConnectionDescriptor : AutoConnectionDescriptor
	{
		public unsafe void SetBodyZone(ConnectionZoneVolume bodyZone)
		{
			if (this.m_pNative != null && bodyZone != null)
			{
				Module1.mu((AstConcreteBeamConnGeomDesc*)this.m_pNative, (AstConnectionZoneVolume*)bodyZone.Native);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// This uses the same linear-element routine as the steel beam descriptor, so the concrete
		/// layout must share that linear base.
		/// </summary>
		public unsafe void SetLine(LineSeg3d value)
		{
			if (this.m_pNative != null && value != null)
			{
				Module1.mr((AstLinearElemConnGeomDesc*)this.m_pNative, (AstGeomLineSeg3d*)value.Native);
			}
			GC.KeepAlive(this);
		}
	}
}
namespace Autodesk.AdvanceSteel.AutoConnection
{
	public class SurfaceElemAutoConnectionDescriptor : AutoConnectionDescriptor
	{
		public unsafe void SetBodyZone(ConnectionZoneVolume bodyZone)
		{
			if (this.m_pNative != null && bodyZone != null)
			{
				Module1.nk((AstSurfaceElemConnGeomDesc*)this.m_pNative, (AstConnectionZoneVolume*)bodyZone.Native);
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A null polyline or a missing native descriptor leaves the descriptor unchanged without
		/// any error.
		/// </summary>
		public unsafe void SetPolyline(Polyline3d value)
		{
			if (this.m_pNative != null && value != null)
			{
				Module1.ni((AstSurfaceElemConnGeomDesc*)this.m_pNative, (AstGeomPolyline3d*)value.Native);
			}
			GC.KeepAlive(this);
		}
	}
}
#if false // a repeat: 020's copy of these module classes (src/b/ExceptionHandling.cs) builds
namespace b
{
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		/// <summary>
		/// Message text for a failure raised while an earlier load failure was still being handled.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public ModuleLoadException(string message)
			: base(message)
		{
		}
	}
}
namespace b
{
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		private Exception _NestedException;

		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		public Exception NestedException
		{
			get
			{
				return this._NestedException;
			}
			set
			{
				this._NestedException = value;
			}
		}

		protected ModuleLoadExceptionHandlerException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			Type typeFromHandle = typeof(Exception);
			// This key must match the name written in GetObjectData, or the nested exception is
			// lost on deserialization.
			string name = "NestedException";
			this.NestedException = (Exception)info.GetValue(name, typeFromHandle);
		}

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			this.NestedException = nestedException;
		}

		public override string ToString()
		{
			// Null parts become empty strings, so the format call never receives a null argument.
			string inner = (this.InnerException == null) ? string.Empty : this.InnerException.ToString();
			string nested = (this.NestedException == null) ? string.Empty : this.NestedException.ToString();
			object[] args = new object[]
			{
				this.GetType(),
				this.Message ?? string.Empty,
				inner ?? string.Empty,
				nested ?? string.Empty
			};
			return string.Format(formatString, args);
		}

		[SecurityCritical]
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			Type typeFromHandle = typeof(Exception);
			string name = "NestedException";
			Exception nestedException = this.NestedException;
			info.AddValue(name, nestedException, typeFromHandle);
		}
	}
}
namespace b
{
	/// <summary>
	/// Holds cleanup handlers that run when the AppDomain unloads or the process exits. Because it
	/// derives from Stack, enumeration runs the most recently added handler first.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		internal static ModuleUninitializer _ModuleUninitializer;

		private static object @lock;

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool flag = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				// The flag form of Monitor.Enter makes sure the lock is released in finally only
				// if it was actually taken, even when an asynchronous exception interrupts the
				// call.
				Monitor.Enter(ModuleUninitializer.@lock, ref flag);
				// The delegate is prepared ahead of time so that it can be invoked inside the
				// constrained region at unload without JIT work.
				RuntimeHelpers.PrepareDelegate(handler);
				base.Push(handler);
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler handler = SingletonDomainUnload;
			// The same handler is attached to both events, so handlers may run once for each event
			// that fires.
			AppDomain.CurrentDomain.DomainUnload += handler;
			AppDomain.CurrentDomain.ProcessExit += handler;
		}

		[SecurityCritical]
		static ModuleUninitializer()
		{
			// The lock must exist before the instance is created, because handlers can be added as
			// soon as the singleton is visible.
			ModuleUninitializer.@lock = new object();
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool flag = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				Monitor.Enter(ModuleUninitializer.@lock, ref flag);
				IEnumerator enumerator = base.GetEnumerator();
				try
				{
					// Handlers run while the lock is held. A handler that calls AddHandler on
					// another thread would block until they all finish.
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current)(source, arguments);
					}
				}
				finally
				{
					IDisposable disposable;
					if ((disposable = (enumerator as IDisposable)) != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}
	}
}
#endif
