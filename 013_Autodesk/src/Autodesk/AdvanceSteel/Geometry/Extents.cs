using System;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Interoperability;

namespace Autodesk.AdvanceSteel.Geometry
{
    /// <summary>
	/// This value type object computes the boundings extents (bounding box) of three-dimensional objects.
	/// </summary>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.GePoint3d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d"/>
	public partial class Extents : IDisposable
	{
    	/// <exclude/>
		private unsafe AstGeomExtents* m_pNative = null;
	
		/// <summary>
		/// Releases the native extents object that the constructor allocated.
		/// </summary>
		private unsafe void UnmanagedDispose()
		{
			if (m_pNative != null)
			{
				Interoperability.Module1.delete(m_pNative, 56ul);
				m_pNative = null;
			}
		}
		/// <summary>
		/// This method calculates the extents of the vertex information contained in the VertexInfo array and the minimum and maximum 3d extents points. The result is extended to the current extents of the eExt object.	 
		/// </summary>
		public unsafe void Extend(VertexInfo nfo, Point3d startPoint, Point3d endPoint) {
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = startPoint.Native;
			AstGeomPoint3d *pv1 = endPoint.Native;
			// The vertex info passes through as its native pointer; both points describe the span
			// that vertex covers.
			Interoperability.Module1.ul(p0, nfo.Native, pv0, pv1);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Extends the current extents to contain the supplied extents.	 
		/// </summary>
		public unsafe void Extend(Extents ext) {
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomExtents * p1 = ext.m_pNative;
			// Grows this box only; the argument extents are left unchanged.
			Interoperability.Module1.ul(p0, p1);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Extends the current extents to contain the point whose coordinates are given by the doubles dX, dY, and dZ. The doubles will be treated as Cartesian coordinates.	 
		/// </summary>
		public unsafe void Extend(double dX, double dY, double dZ) {
			
			AstGeomExtents * p0 = this.m_pNative;
			Interoperability.Module1.ul(p0, dX, dY, dZ);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Extends the current extents to contain the given point. The point is expressed as GePoint3d.	 
		/// </summary>
		public unsafe void Extend(Point3d pnt) {
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = pnt.Native;
			Interoperability.Module1.ul(p0, pv0);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Inflates the expansion along each coordinate direction by dValue units centered on the current center of the box.	 
		/// </summary>
		public unsafe void Inflate(double value) {
			
			AstGeomExtents * p0 = this.m_pNative;
			// A single value applies to every coordinate direction.
			Interoperability.Module1.uk(p0, value);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method sets the extent's corners to be the corners of the box specified by the two corners point1 and point2.	 
		/// </summary>
		public unsafe Extents Set(Point3d point1, Point3d point2) {
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = point1.Native;
			AstGeomPoint3d *pv1 = point2.Native;
			Interoperability.Module1.uh(p0, pv0, pv1);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// This method sets the extent's corners to be the corners of the box specified by its minimum(minX, minY, minZ) and maximum (maxX,maxY,maxZ) doubles.	 
		/// </summary>
		public unsafe Extents Set(double minX, double minY, double minZ, double maxX, double maxY, double maxZ) {
			
			AstGeomExtents * p0 = this.m_pNative;
			Interoperability.Module1.uh(p0, minX, minY, minZ, maxX, maxY, maxZ);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// Sets the extents data members for each designated coordinate direction.  The eExt's corners are determined using GePoint3d <paramref name="base"/> as the base, and then GeVect3d <paramref name="dir1"/>, GeVect3d <paramref name="dir2"/>, and GeVect3d <paramref name="dir3"/> as the three orthogonal directions along the X,Y, and Z axes.  GePoint3d's base defines one corner of the extents box.  The box expands along the X,Y, and Z (the coordinate directions) and GeVect3d <paramref name="dir1"/>, GeVect3d <paramref name="dir2"/>, and GeVect3d <paramref name="dir3"/> defines the lengths of the expansion edges.	 
		/// </summary>
		public unsafe Extents Set(Point3d @base, Vector3d dir1, Vector3d dir2, Vector3d dir3) {
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = @base.Native;
			AstGeomVector3d *pv1 = dir1.Native;
			AstGeomVector3d *pv2 = dir2.Native;
			AstGeomVector3d *pv3 = dir3.Native;
			Interoperability.Module1.uh(p0, pv0, pv1, pv2, pv3);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// This method determines if the point <paramref name="point"/> is inside the current extents. Returns true if contained, false otherwise.	 
		/// </summary>
		public unsafe int Contains(Point3d point) {

			// Native code returns an int flag rather than a bool; callers should treat any
			// non-zero value as true.
			int ret1;
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = point.Native;
			ret1 = Interoperability.Module1.ug(p0, pv0);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method determines  if there is an overlap between the current extents and the extents <paramref name="block"/> that are passed in. Returns kTrue if there is an overlap, kFalse otherwise.	 
		/// </summary>
		public unsafe int IsDisjoint(Extents block) {

			// Despite the name and summary, the raw native int is passed on unchanged, so callers
			// should check the native convention before reading it as overlap or as disjoint.
			int ret1;
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomExtents * p1 = block.m_pNative;
			ret1 = Interoperability.Module1.uf(p0, p1);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method transforms the extents object using the transformation declared in the argument's GeMatrix3d objects. It transforms the geometric elements which are points.	 
		/// </summary>
		public unsafe void TransformBy(Matrix3d matrix) {
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomMatrix3d * p1 = matrix.Native;
			Interoperability.Module1.uc(p0, p1);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method determines the degree of inclusion one GeExtents has in or intersection one GeExtents object with another. It's return value is a GeExtents::Comparison enumerated data type: kInside, kIntersect, kDisjoint, kInvalid	 
		/// </summary>
		public unsafe int IsInsideOrIntersecting(Extents block) {

			// The int is a comparison code, not a bool, so callers must compare it against the
			// comparison values, not against zero.
			int ret1;
			
			AstGeomExtents * p0 = this.m_pNative;
			AstGeomExtents * p1 = block.m_pNative;
			ret1 = Interoperability.Module1.ue(p0, p1);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>This property returns the minimum extent for the given coordinate direction.</summary>
		public unsafe Point3d MinPoint { get {
			Point3d point3d;
			
			AstGeomExtents * p0 = this.m_pNative;
			// The point is copied into a new managed Point3d, so changing it does not move the
			// box.
			point3d = new Point3d(Interoperability.Module1.ua(p0));

			GC.KeepAlive(this);
			return point3d;
		}
			}

		/// <summary>This property returns the maximum extent for the given coordinate direction.</summary>
		public unsafe Point3d MaxPoint { get {
			Point3d point3d;
			
			AstGeomExtents * p0 = this.m_pNative;
			point3d = new Point3d(Interoperability.Module1.tz(p0));

			GC.KeepAlive(this);
			return point3d;
		}
			}
		/// <summary>This property returns  a boolean value indicating if the object is a valid (has data).</summary>
		public unsafe bool IsValid { get {
			bool ret1;
			
			AstGeomExtents * p0 = this.m_pNative;
			// Native code reports validity as an int, and only zero counts as invalid.
			if (0 == Interoperability.Module1.ty(p0)) {
				ret1 = false;
			} else {
				ret1 = true;
			}

			GC.KeepAlive(this);
			return ret1;
		}
			}

		/// <summary>This property is used internally to interface with native classes.</summary>
		/// <exclude/>
		public unsafe AstGeomExtents* Native { get { return m_pNative; } 
			// The setter hands the incoming pointer to native code together with the existing one
			// and keeps the same native object.
			set { Interoperability.Module1.tw(m_pNative, value); GC.KeepAlive(this);} }

		/// exclude
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisposing)
		{
			if (bDisposing)
			{
				UnmanagedDispose();
			}
		}

		/// <remarks>
		/// Releases resources used by GeExtents object. 
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}	
}
