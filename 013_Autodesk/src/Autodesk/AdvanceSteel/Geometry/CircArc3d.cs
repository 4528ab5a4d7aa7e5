/*
 * Wraps a native 3D circular arc: its properties read or write center, radius, start vector,
 * normal, included angle and arc type through ADUI calls on the inherited m_pNative pointer, and
 * Set rebuilds the arc from a center, a normal and a radius.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.Geometry
{
	public partial class CircArc3d : Curve3d
	{
		/// <summary>
		/// Members take the implicit values 0, 1 and 2; Type casts the native value onto them by
		/// number, so this order must match the native enumeration.
		/// </summary>
		public enum ArcType
		{
			FullCircle,
			SimpleArc,
			BadArc
		}

		public unsafe Point3d Center
		{
			get
			{
				Point3d getRet = new Point3d(ADUI.CircArc3dGetCenter((AstGeomCircArc3d*)this.m_pNative));
				GC.KeepAlive(this);
				return getRet;
			}
		}

		public unsafe double Radius
		{
			get
			{
				double getRet = ADUI.CircArc3dGetRadius((AstGeomCircArc3d*)this.m_pNative);
				GC.KeepAlive(this);
				return getRet;
			}
			set
			{
				ADUI.CircArc3dSetRadius((AstGeomCircArc3d*)this.m_pNative, value);
				GC.KeepAlive(this);
			}
		}

		public unsafe Vector3d StartVector
		{
			get
			{
				Vector3d getRet = new Vector3d(ADUI.CircArc3dGetStartVector((AstGeomCircArc3d*)this.m_pNative));
				GC.KeepAlive(this);
				return getRet;
			}
			// The start vector can be written as well as read; the new vector's native pointer is
			// passed, and the arc keeps its own pointer.
			set
			{
				ADUI.CircArc3dSetStartVector((AstGeomCircArc3d*)this.m_pNative, value.Native);
				GC.KeepAlive(this);
			}
		}

		public unsafe Vector3d Normal
		{
			get
			{
				Vector3d getRet = new Vector3d(ADUI.CircArc3dGetNormal((AstGeomCircArc3d*)this.m_pNative));
				GC.KeepAlive(this);
				return getRet;
			}
		}

		public unsafe double IncludedAngle
		{
			get
			{
				double getRet = ADUI.CircArc3dGetIncludedAngle((AstGeomCircArc3d*)this.m_pNative);
				GC.KeepAlive(this);
				return getRet;
			}
		}

		public unsafe ArcType Type
		{
			get
			{
				AstGeomCircArc3d.arcType getRet = ADUI.CircArc3dGetType((AstGeomCircArc3d*)this.m_pNative);
				GC.KeepAlive(this);
				return (ArcType)getRet;
			}
		}

		public new unsafe AstGeomCircArc3d* Native
		{
			get
			{
				return (AstGeomCircArc3d*)this.m_pNative;
			}
			set
			{
				ADUI.CircArc3dSetCAD((AstGeomCircArc3d*)this.m_pNative, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Returns this after the native update, so a caller can write arc.Set(c, n, r).Radius in
		/// one expression.
		/// </summary>
		public unsafe CircArc3d Set(Point3d ptCenter, Vector3d vNormal, double dRadius)
		{
			ADUI.CircArc3dSetByCenterNormalRadius((AstGeomCircArc3d*)this.m_pNative, ptCenter.Native, vNormal.Native, dRadius);
			GC.KeepAlive(this);
			return this;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				base.Dispose(true);
				return;
			}
			base.Dispose(false);
		}
	}
}
