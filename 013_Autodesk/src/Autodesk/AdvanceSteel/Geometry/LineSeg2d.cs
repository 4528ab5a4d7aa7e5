using System;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Interoperability;

namespace Autodesk.AdvanceSteel.Geometry
{
	/// <summary>
	/// This reference type object depicts a segment of a two-dimensional line, referred to as a LineSegment.  The LineSeg2d is derived from Curve2d.  <para/>A LineSeg2d is defined by a start point and an end point.	
	/// </summary>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.Curve2d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.LineSeg3d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.Polyline3dBounded_3"/>
	public partial class LineSeg2d : Curve2d
	{	   
		/// <summary>
		/// No resources of its own; cleanup is done by base.Dispose.
		/// </summary>
		private void UnmanagedDispose()
		{
		}

		/// exclude
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing) {
				try {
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
		public unsafe LineSeg2d Set(Point2d ptStart, Point2d ptEnd) {

			LineSeg2d ret1;
			
			AstGeomLineSeg2d * p0 = (AstGeomLineSeg2d *)this.m_pNative;
			AstGeomPoint2d *pv0 = ptStart.Native;
			AstGeomPoint2d *pv1 = ptEnd.Native;
			// Returns this after mutating it in place, so calls can be chained.
			Interoperability.Module1.ye(p0, pv0, pv1);

			GC.KeepAlive(this);
			ret1 = this;
			return ret1;
		}

		/// <summary>
		/// This method sets the object begin and end points as specified by ptStart and ptStart along a direction as specified by vDir	 
		/// </summary>
		public unsafe LineSeg2d Set(Point2d ptStart, Vector2d vDir) {

			LineSeg2d ret1;
			
			AstGeomLineSeg2d * p0 = (AstGeomLineSeg2d *)this.m_pNative;
			AstGeomPoint2d *pv0 = ptStart.Native;
			AstGeomVector2d *pv1 = vDir.Native;
			Interoperability.Module1.ye(p0, pv0, pv1);

			GC.KeepAlive(this);
			ret1 = this;
			return ret1;
		}
		/// <summary>This property gets the start point of this object.</summary>
		public unsafe Point2d StartPoint { get {
			Point2d point2d;
			
			AstGeomLineSeg2d * p0 = (AstGeomLineSeg2d *)this.m_pNative;
			// Returns a copy of the start point; changing it does not move the segment.
			point2d = new Point2d(Interoperability.Module1.yd(p0));

			GC.KeepAlive(this);
			return point2d;
		}
			}

		/// <summary>This property gets the end point of this object.</summary>
		public unsafe Point2d EndPoint { get {
			Point2d point2d;
			
			AstGeomLineSeg2d * p0 = (AstGeomLineSeg2d *)this.m_pNative;
			point2d = new Point2d(Interoperability.Module1.yb(p0));

			GC.KeepAlive(this);
			return point2d;
		}
			}

		///<exclude/>
		public unsafe AstGeomLineSeg2d* Native { get { return (AstGeomLineSeg2d*)(m_pNative); } 
			// The setter forwards the incoming pointer to native code and does not swap the stored
			// base pointer.
			set { Interoperability.Module1.yg((AstGeomLineSeg2d*)m_pNative, value); GC.KeepAlive(this);} }

	}	
}
