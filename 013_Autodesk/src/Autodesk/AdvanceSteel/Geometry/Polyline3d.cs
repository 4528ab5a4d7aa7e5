using System;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Interoperability;

namespace Autodesk.AdvanceSteel.Geometry
{
	/// <summary>
	/// This reference type uses a polyline object composed of individual geometric elements.  GePolyline3d is a mathematical polyline composed of many lines, points and/or curves.   The vertices of these components will always fall exactly on the  polyline itself. You use a GePolyWidth3d if you need to include the concept of line width and line staggering .
	/// </summary>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.VertexInfo"/>
	public partial class Polyline3d : IDisposable
	{
		///<exclude/>
		private unsafe AstGeomPolyline3d * m_pNative = null;

		/// <summary>This enumeration list the states that a Polyline object maintains internally to avoid recalculation and to present the user with a true status of the object.</summary>
		public enum eValidity
		{
			/// <summary>
			/// Several values are powers of two but NormalOk and Valid also combine into Ok (1 | 2
			/// = 3), so the values work as flags and should be tested with bit masks.
			/// </summary>
			Unknown = 0,
			NormalOk = 1,
			Valid = 2,
			Ok = 3,
			SelfIntersecting = 4,
			/// <summary>
			/// Skips the value 8 minus 4, so new states should take the next free power of two,
			/// such as 16.
			/// </summary>
			LessVertices = 8
		}

		~Polyline3d()
		{
			Dispose(false);
		}
		private void UnmanagedDispose()
		{
			// Releases the native polyline that this wrapper owns, the same release the finalizer
			// path uses.
			ReleaseNative();
		}
		/// <summary>
		/// This method returns the pointer to the i(th) curve..	 
		/// </summary>
		public unsafe Curve3d GetCurveAt(int index) {

			Curve3d ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			// The index is passed through unchecked; the managed curve comes from the native curve
			// at that position.
			ret1 = GeInteropServices.MgdCurve(Interoperability.Module1.xh(p0, index));

			GC.KeepAlive(this);
			return ret1;
		}

		/// <summary>
		/// This method creates an arc from one two points along with their related VertexInfo objects. A third, temporary vertex is created internally. The created is added to the end of the poly.	 
		/// </summary>
		public unsafe void CreateFrom(Point3d pt1, Point3d pt2, VertexInfo vInfo) {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = pt1.Native;
			AstGeomPoint3d *pv1 = pt2.Native;
			// The trailing null is an optional native argument that is left unused here.
			Interoperability.Module1.xa(p0, pv0, pv1, vInfo.Native, null);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// Resets the vertex array immediately.If the user passes in new data, then the polyline is reinitialized.	 
		/// </summary>
		public unsafe void Reset() {
			
			AstGeomPolyline3d * p0 = (AstGeomPolyline3d *)this.m_pNative;
			Interoperability.Module1.wy(p0);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method performs a transformation (scaling, rotation, zooming, etc) of the Polyline3d object	 
		/// </summary>
		public unsafe void TransformBy(Matrix3d matrix) {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomMatrix3d * p1 = matrix.Native;
			Interoperability.Module1.wx(p0, p1);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method projects the Polyline3d object onto a GePlane in the specified direction. 	 
		/// </summary>
		public unsafe void Project(Plane plane, Vector3d direction) {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomPlane* p1 = plane.Native;
			AstGeomVector3d *pv0 = direction.Native;
			Interoperability.Module1.wv(p0, p1, pv0);

			GC.KeepAlive(this);
		}
		/// <summary>
		/// This method changes the GeTangentialArc3d data for the polyline to an arc planar with GePlane <paramref name="plane"/>. The center of the arc is the point <paramref name="centerPoint"/> with direction vector <paramref name="normal"/>.	 
		/// </summary>
		public unsafe void ArcProject(Plane plane, Point3d centerPoint, Vector3d normal, Point3d locationHint, Tol tol) {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomPlane* p1 = plane.Native;
			AstGeomPoint3d *pv0 = centerPoint.Native;
			AstGeomVector3d *pv1 = normal.Native;
			AstGeomPoint3d *pv2 = locationHint.Native;
			Interoperability.Module1.wu(p0, p1, pv0, pv1, pv2, tol.Native);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method reverses the order of the vertices in the vertices array in the  polyline.The object's normal will be negated. The vertex information in GeTangentArc3ds (if any) will be negated; the end point and the center will be swapped.	 
		/// </summary>
		public unsafe void Reverse() {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			Interoperability.Module1.ws(p0);

			GC.KeepAlive(this);
		}


		/// <summary>
		/// This method reinitializes the object. The validity flags are all erased. Vertices are recomputed for tangential arcs. If there is no vertex in the array , the size of the points array is set to the number of vertices found in vInfo. The vertex points are calculated if changeVertexAllowed =kTrue. If changeVertexAllowed =kFalse, only the vertex number spots in array are created.	 
		/// </summary>
		public unsafe void Reinitialize(int changeVertexAllowed) {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			// The int flag is forwarded as it is; any non-zero value means vertex points may be
			// recomputed.
			Interoperability.Module1.wr(p0, changeVertexAllowed, null);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method reinitializes the object. The validity flags are all erased. Vertices are recomputed for tangential arcs. If there is no vertex in the array, the size of the points array is set to the number of vertices found in vInfo. The vertex points are calculated. This same with member function bool Reinitialize (bool bChangeVertexAllowed)= true.	 
		/// </summary>
		public unsafe void Reinitialize() {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			// Same as calling Reinitialize(1).
			Interoperability.Module1.wr(p0, 1, null);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method removes the last vertex from the list of vertices in the polyline.	 
		/// </summary>
		public unsafe void RemoveLast([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bReinit) {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			Interoperability.Module1.ux(p0, bReinit);

			GC.KeepAlive(this);
		}
		/// <summary>
		/// This method replaces the value in the vertex array at the given location index with pVertex. Return TRUE if successful: FALSE otherwise.	 
		/// </summary>
		public unsafe int SetVertexAt(int index, Point3d pVertex) {

			int ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = pVertex.Native;
			// Returns the native int status: non-zero for success, zero for failure, for example
			// when the index is out of range.
			ret1 = Interoperability.Module1.wo(p0, index, pv0);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method replaces the VertexInformation in the VertexInfoArray at the given location index with vInfo. Return TRUE if successful: FALSE otherwise.	 
		/// </summary>
		public unsafe int SetVertexInfoAt(int index, VertexInfo vInfo) {

			int ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.wm(p0, index, vInfo.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method expands the polygon's boundaries. If the polygon is not a valid one, the method returns the error code ePolyBad (if the problem is probably caused by the polygon itself) or ePolyDegenerated (if the polygon is degenerated, its area is zero). For expansion with an invalid polygon, try first RepairPoints.	 
		/// </summary>
		public unsafe int Expand(double gap) {

			int ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			// Returns the native status code; callers must check it, because a bad or degenerate
			// polygon does not throw.
			ret1 = Interoperability.Module1.wk(p0, gap);

			GC.KeepAlive(this);
			return ret1;
		}

		/// <summary>
		/// This method checks the order of the polygon points for the desired normal and orders them CCW if necessary.	 
		/// </summary>
		public unsafe int MakeCCW(Vector3d desiredNormal) {

			int ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomVector3d *pv0 = desiredNormal.Native;
			// The trailing false is a fixed native option that this wrapper never exposes.
			ret1 = Interoperability.Module1.wh(p0, pv0, false);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method checks if the given polyline is equal to its second argument GePolyline3d <paramref name="polyline"/>. ::kTrue if the two GePolyline3d objects are identical within the given tolerance (in tol), ::kFalse otherwise.	 
		/// </summary>
		public unsafe bool IsEqualTo(Polyline3d polyline, Tol tol) {

			bool ret1;
			AstGeomPolyline3d *pOther;

			// Not null-checked; a null polyline throws before any native call.
			pOther = polyline.m_pNative;
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomPolyline3d * p1 = pOther;
			ret1 = Interoperability.Module1.vz(p0, p1, tol.Native);

			GC.KeepAlive(this);
			return ret1;
		}

		/// <summary>
		/// This method returns the distance between the GePolyline3d and the GePoint3d <paramref name="point"/>.	 
		/// </summary>
		public unsafe double DistanceTo(Point3d point) {

			double ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = point.Native;
			ret1 = Interoperability.Module1.vv(p0, pv0);

			GC.KeepAlive(this);
			return ret1;
		}

		/// <summary>
		/// This method erases the last validity for <paramref name="this"/> <see cref="T:Autodesk.AdvanceSteel.Geometry.GePolyline3d"/> memory.	 
		/// </summary>
		public unsafe void ReinitializeValidity() {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			Interoperability.Module1.vr(p0);

			GC.KeepAlive(this);
		}
		/// <summary>
		/// This method erases the last normal for the object memory.	 
		/// </summary>
		public unsafe void ReinitializeNormal() {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			Interoperability.Module1.vq(p0);

			GC.KeepAlive(this);
		}

		/// <summary>
		/// This method ensures continuity of a closed polyline by adding a point, using an extend tolerance of 0.1.
		/// </summary>
		public unsafe void EnsureContinuity() {
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			// Fixed extend tolerance of 0.1 in model units; callers cannot change it through this
			// method.
			Interoperability.Module1.uw(p0, 0.1);

			GC.KeepAlive(this);
		}
		/// <summary>This property gets or sets a boolean value that indicates whether the shape is closed or not.</summary>
		public unsafe bool IsClosed { get {
			bool ret2;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			ret2 = Interoperability.Module1.vp(p0);

			GC.KeepAlive(this);
			// The cast to bool is a no-op because the value is already bool.
			return (bool)ret2;
		}
			set { 
				AstGeomPolyline3d * p0 = this.m_pNative;
				Interoperability.Module1.vo(p0, value);

				GC.KeepAlive(this);
			 }
		}

		/// <summary>This property identifies and gets the validity of the polyline.</summary>
		public unsafe bool IsValid { get {
			bool ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.vn(p0);

			GC.KeepAlive(this);
			return (bool)ret1;
		}
			}

		/// <summary>This property determines if the polyline is convex or concave. Returns kTrue if convex, kFalse if concave.</summary>
		public unsafe bool IsConvave { get {
			bool ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			// The property name is kept as spelled, and true means convex, as the summary says.
			ret1 = Interoperability.Module1.vl(p0);

			GC.KeepAlive(this);
			return (bool)ret1;
		}
			}
		/// <summary>This property gets the area of the polyline.</summary>
		public unsafe double Area { get {
			double ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.vj(p0);

			GC.KeepAlive(this);
			return ret1;
		}
			}

		/// <summary>This property gets the length of the polyline.</summary>
		public unsafe double Length { get {
			double ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.vi(p0);

			GC.KeepAlive(this);
			return ret1;
		}
			}

		/// <summary>This property sets the deviation to a straight line for the arcs of a polyline.</summary>
		public unsafe double Deviation { 
			// Write-only: no getter is exposed for the deviation.
			set { 
				AstGeomPolyline3d * p0 = this.m_pNative;
				Interoperability.Module1.vh(p0, value);

				GC.KeepAlive(this);
			 }
		}
		/// <summary>This property gets or sets the polyline's direction of normal.</summary>
		public unsafe Vector3d Normal { get {

			Vector3d vector3d;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			vector3d = new Vector3d(Interoperability.Module1.vd(p0));

			GC.KeepAlive(this);
			return vector3d;
		}
			set { 
				AstGeomPolyline3d * p0 = this.m_pNative;
				AstGeomVector3d *pv0 = value.Native;
				Interoperability.Module1.vc(p0, pv0);

				GC.KeepAlive(this);
			 }
		}

		/// <summary>This property gets or sets the validity of the polyline.</summary>
		public unsafe Polyline3d.eValidity Validity { get {
			// The native enum is cast to the managed one, so both must keep the same numeric
			// values.
			global::AstGeomPolyline3d.eValidity ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.vb(p0);

			GC.KeepAlive(this);
			return (Polyline3d.eValidity)(ret1);
		}
			set { 
				AstGeomPolyline3d * p0 = this.m_pNative;
				// Setting the validity directly overrides the cached state that the native object
				// uses to avoid recalculating.
				Interoperability.Module1.va(p0, (global::AstGeomPolyline3d.eValidity)value);

				GC.KeepAlive(this);
			 }
		}
		/// <summary>This property gets the number of vertices in the array of vertices. This value is the same as the number of elements in the instance variable VertexInfo array.</summary>
		public unsafe int VertexCount { get {
			int ret1;
			
			AstGeomPolyline3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.xi(p0);

			GC.KeepAlive(this);
			return ret1;
		}
			}
		/// <summary>This property gets the array of GePoint3d (vertices) for each element of the polyline.</summary>
		public unsafe Point3d[] Vertices { get { Point3d[] ret1;
			
			AstGeomPolyline3d * p1 = this.m_pNative;
			// Builds a new managed array on every read; edits to it do not change the polyline, so
			// use SetVertexAt instead.
			ret1 = GeInteropServices.MgdPointArray(Interoperability.Module1.xc(p1));

			GC.KeepAlive(this);
			return ret1;
		}
			}
		/// <summary>This property gets the array of VertexInformation for each element of the polyline.</summary>
		public unsafe VertexInfo[] VertexInformation { get { VertexInfo[] ret1;
			
			AstGeomPolyline3d * p1 = this.m_pNative;
			ret1 = GeInteropServices.MgdVertexArray(Interoperability.Module1.xb(p1));

			GC.KeepAlive(this);
			return ret1;
		}
			}

		///<exclude/>
		public unsafe AstGeomPolyline3d* Native { get { return m_pNative; } 
			// Forwards the incoming pointer to native code with the existing one; the wrapper
			// keeps owning its original native object.
			set { Interoperability.Module1.um(m_pNative, value); GC.KeepAlive(this);} }

		/// exclude
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisposing)
		{
			if (bDisposing)
			{
				UnmanagedDispose();
			} else {
				// Finalizer path releases only the native polyline, the same as explicit disposal.
				ReleaseNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalization stops the native polyline from being released a second
			// time.
			System.GC.SuppressFinalize(this);
		}
	}	
}
