using System;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Interoperability;

namespace Autodesk.AdvanceSteel.Geometry
{
	/// <summary>
	/// Line  segment object for three-dimensional points.   This class operates by default in three-dimensions, but values of 0 for the Z or the Z and Y values can be used to use the LineSeg3d in a lesser dimensioal  capacity. This Curve3d object has one start point and one end point.
	/// </summary>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.Curve3d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.LineSeg2d"/>
	public partial class LineSeg3d : Curve3d
	{	
		/// <summary>
		/// Holds no native resources of its own; the base class owns and releases the native curve.
		/// </summary>
		private void UnmanagedDispose()
		{
		}

		/// exclude
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing) {
				try {
					// The base dispose sits in finally so the base curve is released even if this
					// class's cleanup throws.
					UnmanagedDispose();
				} finally {
					base.Dispose(true);
				}
			} else {			
				base.Dispose(false);			
			}
		}

		/// <summary>
		/// This method sets the object begin and end points as specified by ptStart and ptEnd	 
		/// </summary>
		public unsafe LineSeg3d Set(Point3d ptStart, Point3d ptEnd) {
			
			// The base class keeps a generic curve pointer; the cast holds only because this
			// wrapper is always created around a native 3D line segment.
			AstGeomLineSeg3d * p0 = (AstGeomLineSeg3d *)this.m_pNative;
			AstGeomPoint3d *pv0 = ptStart.Native;
			AstGeomPoint3d *pv1 = ptEnd.Native;
			Interoperability.Module1.yl(p0, pv0, pv1);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// This method sets the object begin and end points as specified by ptStart and ptStart along a direction as specified by vDir	 
		/// </summary>
		public unsafe LineSeg3d Set(Point3d ptStart, Vector3d vDir) {
			
			AstGeomLineSeg3d * p0 = (AstGeomLineSeg3d *)this.m_pNative;
			AstGeomPoint3d *pv0 = ptStart.Native;
			AstGeomVector3d *pv1 = vDir.Native;
			// Same native name as the two-point overload; here the direction vector is passed in
			// place of an end point.
			Interoperability.Module1.yl(p0, pv0, pv1);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>This property gets the start point.</summary>
		public unsafe Point3d StartPoint { get {
			Point3d point3d;
			
			AstGeomLineSeg3d * p0 = (AstGeomLineSeg3d *)this.m_pNative;
			// Returns a copy, so moving the returned point does not move the segment; use Set
			// instead.
			point3d = new Point3d(Interoperability.Module1.yk(p0));

			GC.KeepAlive(this);
			return point3d;
		}
			}

		/// <summary>This property gets the end point.</summary>
		public unsafe Point3d EndPoint { get {
			Point3d point3d;
			
			AstGeomLineSeg3d * p0 = (AstGeomLineSeg3d *)this.m_pNative;
			point3d = new Point3d(Interoperability.Module1.yi(p0));

			GC.KeepAlive(this);
			return point3d;
		}
			}

		/// <summary>This property is used internally to interface with native classes.</summary>
		/// <exclude/>
		public unsafe AstGeomLineSeg3d* Native { get { return (AstGeomLineSeg3d*)(m_pNative); } 
			// Forwards the incoming pointer to native code and leaves the base class's stored
			// pointer unchanged.
			set { Interoperability.Module1.yh((AstGeomLineSeg3d*)m_pNative, value); GC.KeepAlive(this);} }

	}	
}
