/*
 * Wraps a native 3D line, defined by two points or by a point and a direction, with read access to
 * a point on it and its direction; each native call is followed by GC.KeepAlive(this).
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.Geometry
{
	public partial class Line3d : Curve3d
	{
		public unsafe Point3d PointOnLine
		{
			get
			{
				Point3d getRet = new Point3d(ADUI.Line3dGetPointOn((AstGeomLine3d*)this.m_pNative));
				GC.KeepAlive(this);
				return getRet;
			}
		}

		public unsafe Vector3d Direction
		{
			get
			{
				Vector3d getRet = new Vector3d(ADUI.Line3dGetDir((AstGeomLine3d*)this.m_pNative));
				GC.KeepAlive(this);
				return getRet;
			}
		}

		/// <summary>
		/// Hides Curve3d.Native with a typed pointer; the setter does not reassign m_pNative but
		/// passes both pointers to Line3dSetCAD.
		/// </summary>
		public new unsafe AstGeomLine3d* Native
		{
			get
			{
				return (AstGeomLine3d*)this.m_pNative;
			}
			set
			{
				ADUI.Line3dSetCAD((AstGeomLine3d*)this.m_pNative, value);
				GC.KeepAlive(this);
			}
		}

		public unsafe Line3d Set(Point3d ptOnLine1, Point3d ptOnLine2)
		{
			ADUI.Line3dSetByTwoPoints((AstGeomLine3d*)this.m_pNative, ptOnLine1.Native, ptOnLine2.Native);
			GC.KeepAlive(this);
			return this;
		}

		public unsafe Line3d Set(Point3d ptOnLine, Vector3d vDir)
		{
			ADUI.Line3dSetByPointAndDir((AstGeomLine3d*)this.m_pNative, ptOnLine.Native, vDir.Native);
			GC.KeepAlive(this);
			return this;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// Forwards the flag unchanged; the base class does the native release.
			if (disposing)
			{
				base.Dispose(true);
				return;
			}
			base.Dispose(false);
		}
	}
}
