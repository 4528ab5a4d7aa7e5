/*
 * Abstract base shared by the 3D curve wrappers, holding the native curve pointer that subclasses
 * cast to their own native types. Dispose() releases it through DoDispose and then suppresses
 * finalization.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.Geometry
{
	public abstract partial class Curve3d : IDisposable
	{
		public enum EntityType
		{
			Line,
			LineSeg,
			CircArc,
			EllipArc,
			Ray,
			CompCurve,
			Unknown
		}

		protected unsafe AstGeomCurve3d* m_pNative;

		public unsafe AstGeomCurve3d* Native
		{
			get
			{
				return this.m_pNative;
			}
			set
			{
				ADUI.Curve3dSetNative(this.m_pNative, value);
				GC.KeepAlive(this);
			}
		}

		protected Curve3d()
		{
		}

		private void DisposeCore()
		{
			DoDispose();
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeCore();
				return;
			}
			DoDispose();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
