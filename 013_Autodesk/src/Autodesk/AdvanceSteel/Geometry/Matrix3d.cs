using System;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Interoperability;

namespace Autodesk.AdvanceSteel.Geometry
{
	/// <summary>
	/// This value type represents a 4 by 4 transformation matrix.
	/// </summary>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.GeTolerance"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.GePoint3d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.GeVect3d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.GeLine3d"/>
	/// <see cref="Autodesk.AdvanceSteel.Geometry.GePlane"/>
	public partial class Matrix3d : IDisposable
	{	
		/// <exclude/>
		private unsafe AstGeomMatrix3d* m_pNative = null;
	
		/// <summary>
		/// Default constructor
		/// </summary>
		public unsafe Matrix3d()
		{

			// The native object is allocated as 128 raw bytes before being constructed in place,
			// so allocation and construction are two steps that can fail separately.
			AstGeomMatrix3d * p0 = (AstGeomMatrix3d*)Interoperability.Module1.@new(128);
			// Stays false only if the native constructor call throws, which is the one case where
			// the raw block must be handed back.
			bool constructed = false;
			AstGeomMatrix3d * ret1;
			try {
				// When allocation returns null no constructor runs and the wrapper ends up holding
				// a null native pointer rather than throwing.
				if (p0 != null) {
					ret1 = Interoperability.Module1.abd(p0);
					constructed = true;
				} else {
					ret1 = null;
					// Set to true here as well so the finally block does not try to delete a null
					// block.
					constructed = true;
				}
			}
			finally {
				// Frees the raw 128-byte block with the same size it was allocated with; after a
				// successful construction the wrapper owns the object and it must not be freed
				// here.
				if (!constructed) {
					Interoperability.Module1.delete((void*)p0, 128);
				}
			}
			// The pointer is assigned only after construction has finished, so a half-built object
			// is never reachable through this wrapper.
			this.m_pNative = ret1;
			// Keeps this wrapper reachable until the native pointer is stored, so the finalizer
			// cannot run against a partly initialised object.
			GC.KeepAlive(this);
		}

/// <summary>
		/// The class manages a native C++ object internally. So when the class
		/// object is deleted by the .NET garbage collection thread finalize() is called
		/// which releases the native C++ object. The native object is not accessible to the
		/// user.
		/// </summary>
		~Matrix3d()
		{
			// Finalizer path: passes false so only the native release runs and no other managed
			// objects are touched.
			Dispose(false);
		}
		private void UnmanagedDispose()
		{
			// Explicit disposal and finalization both end in ReleaseNative, so the native object
			// is released by the same routine on either path.
			ReleaseNative();
		}
		/// <summary>
		/// Gets or Sets the matrix values as a 4X4 array.	 
		/// </summary>
		/// <param name="value">The set value is a 4X4 array of type double.</param>
		/// <example>
		/// <code>
		/// Creates a Matrix3d type variable named orgTransform.  The orgTransform variable is initialized with a 
		/// 4x4 matrix containing the initial set of values and the board sizes required for the matrix.  The value
		/// of the matrix is printed using the double [][] for matrix value initialize type.
		/// 
		///	Matrix3d orgTransform = new Matrix3d() ;
		///	double[][] orgMat = new double[4][] ;
		///	for (int iRows = 0 ; iRows &lt; 4 ; iRows++)
		///	{
		///		orgMat[iRows] = new double[4];
		///	}
		///
		///	for (int iRows =0 ; iRows &lt; 4 ; iRows++)
		///	{
		///		for (int iCols = 0 ; iCols &lt; 4 ; iCols++)
		///		{
		///			orgMat[iRows][iCols] = 0;
		///		}
		///	}
		///
		///	orgMat[0][0] = 1;
		///	orgMat[1][1] = 1;
		///	orgMat[2][2] = 1;
		///	orgTransform.Values = orgMat;
		/// </code>
		/// </example>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.GetValues"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.SetScaling(System.Double)"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.PostMultBy"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.SetTranslation"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.SetToIdentity"/>
		public unsafe double[][] Values { 
			get {
				
			int iRows;

			int iCols;

			// Builds a fresh jagged array on every read, so edits to the returned array do not
			// reach the matrix until they are assigned back through the setter.
			double[][] values = new double[4][];
			for (iRows = 0; iRows < 4; iRows = iRows + 1) {
				values[iRows] = new double[4];
				for (iCols = 0; iCols < 4; iCols = iCols + 1) {
					AstGeomMatrix3d * p0 = this.m_pNative;
					// Each element is read through a pointer into native storage; 16 native calls
					// are made per read, one for each row and column.
					double* ret1 = Interoperability.Module1.abc(p0, iRows, iCols);
					ref double t2 = ref values[iRows][iCols];
					t2 = *ret1;
				}

			}
			// The loop only holds a raw pointer taken from the field, so the wrapper is kept alive
			// until the last element has been read.
			GC.KeepAlive(this);
			return values;
		}
			
			set {
				
			// Input shaped other than 4 by 4 is not rejected: a wrong outer length changes
			// nothing, and a wrong-length row is skipped while the other rows are still written.
			if (4 == value.Length) {
				for (int i = 0; i < 4; i = i + 1) {
					// Rows are checked one at a time, so a partly valid array leaves the matrix
					// partly updated, for example rows 0 and 2 written while row 1 is left as it
					// was.
					if (4 == value[i].Length) {
						for (int j = 0; j < 4; j = j + 1) {
							AstGeomMatrix3d * p0 = this.m_pNative;
							double[] p1 = value[i];
							// Writes go straight through the returned element pointer, so each
							// value lands in native memory as soon as it is assigned.
							double* ret2 = Interoperability.Module1.abc(p0, i, j);
							*ret2 = p1[j];
						}

					}
				}

			}
			GC.KeepAlive(this);
		}
			}

		/// <summary>
		/// This method sets the object to Identity.
		/// </summary>
		public unsafe Matrix3d SetToIdentity() {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			// Mutates this instance and returns it, like every Set and Mult method here, so calls
			// can be chained but are never copies.
			Interoperability.Module1.abb(p0);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method performs a premultiply by transform against itself. The transform passed will operate on the object.	 
		/// </summary>
		public unsafe Matrix3d PreMultBy(Matrix3d matLeftSide) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomMatrix3d * p1 = matLeftSide.m_pNative;
			// The argument's native pointer is passed directly, so a disposed or null argument
			// reaches native code without any check.
			Interoperability.Module1.aaz(p0, p1);

			// Only this wrapper is kept alive; the argument is not, so callers must hold their own
			// reference to it until the call returns.
			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// This method performs a postmultiply by transform against itself. The transform passed will operate on the object.	 
		/// </summary>
		public unsafe Matrix3d PostMultBy(Matrix3d matRightSide) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomMatrix3d * p1 = matRightSide.m_pNative;
			Interoperability.Module1.aay(p0, p1);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// This method inverts the transformation matrix if it is orthogonal and has no singularities.	 
		/// </summary>
		public unsafe Matrix3d Invert() {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			// Inverts in place with no status returned; checking IsSingular beforehand is the only
			// way shown here to find out whether inversion is meaningful.
			Interoperability.Module1.aax(p0);

			GC.KeepAlive(this);
			return this;
		}
		
		/// <summary>
		/// This method calculates if the matrix transform has singularities and if so, returns true.	 
		/// </summary>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsUniScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.Invert"/>
		public unsafe bool IsSingular() {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			// The overloads without a tolerance use the shared Tol.globalTol, so changing that
			// global changes the outcome of every such check.
			Tol p1 = Tol.globalTol;
			ret1 = Interoperability.Module1.aav(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method calculates if the matrix transform has singularities and if so, returns true.	 
		/// </summary>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsUniScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.Invert"/>
		public unsafe bool IsSingular(Tol tol) {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Tol p1 = tol;
			ret1 = Interoperability.Module1.aav(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		
		/// <summary>
		/// This method calculates if the matrix transform is mirroring and if so, returns true.	 
		/// </summary>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsUniScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.Invert"/>
		public unsafe bool IsMirroring() {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Tol p1 = Tol.globalTol;
			ret1 = Interoperability.Module1.aau(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method calculates if the matrix transform is mirroring and if so, returns true.	 
		/// </summary>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.IsUniScaledOrtho"/>
		/// <see cref="Autodesk.AdvanceSteel.Geometry.GeMatrix3d_2.Invert"/>
		public unsafe bool IsMirroring(Tol tol) {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Tol p1 = tol;
			ret1 = Interoperability.Module1.aau(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// Sets the transpose of the matrix as the matrix.	 
		/// </summary>
		public unsafe Matrix3d Transpose() {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Interoperability.Module1.aat(p0);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// Equal operator for two Matrix3d objects.	 
		/// </summary>
		public unsafe static bool operator ==(Matrix3d matThis, Matrix3d matOther) {

			bool ret1;
			
			// Two references to the same instance, including two nulls, count as equal without any
			// native call.
			if (ReferenceEquals(matThis, matOther))
				{
				return true;
			}
			// A null on only one side compares unequal, and native code is never given a null
			// pointer here.
			if (!ReferenceEquals(matThis, null) && !ReferenceEquals(matOther, null))
			{
				AstGeomMatrix3d * p0 = matThis.m_pNative;
				AstGeomMatrix3d * p1 = matOther.m_pNative;
				// This goes through a separate native comparison from IsEqualTo and takes no
				// tolerance argument.
				ret1 = Interoperability.Module1.aar(p0, p1);

			} else {
				ret1 = false;
			}

		return ret1;
		}

		/// <summary>
		/// Inequality operator for two Matrix3d objects.	 
		/// </summary>
		public unsafe static bool operator !=(Matrix3d matThis, Matrix3d matOther) {

			bool ret1;
			
			// Mirrors operator ==: the same instance or two nulls are never unequal.
			if (ReferenceEquals(matThis, matOther))
				{
				return false;
			}
			if (!ReferenceEquals(matThis, null) && !ReferenceEquals(matOther, null))
			{
				AstGeomMatrix3d * p0 = matThis.m_pNative;
				AstGeomMatrix3d * p1 = matOther.m_pNative;
				// Uses its own native entry instead of negating ==, so the two operators only stay
				// consistent if both native routines agree.
				ret1 = Interoperability.Module1.aaq(p0, p1);

			} else {
				ret1 = true;
			}

		return ret1;
		}
		/// <summary>
		/// This method compares two Matrix3d objects for equality and returns true if the two are considered equal. The tolerance is Tol.globalTol.	 
		/// </summary>
		public bool IsEqualTo(Matrix3d mat) {
			return IsEqualTo(mat, Tol.globalTol);
		}
		/// <summary>
		/// This method compares two Matrix3d objects for equality relative to the given Tol tolerance and returns true if the two are considered equal. It compares element[i][j] of <paramref name="this"/> object with element[i][j] of the <paramref name="mat"/> object passed in and returns true if all pairs of elements are considered equal within the given tolerance.  
		/// </summary>
		public unsafe bool IsEqualTo(Matrix3d mat, Tol tol) {

			bool ret1;
			AstGeomMatrix3d *pOther;

			// The argument is not null-checked, unlike the operators, so passing null throws
			// NullReferenceException.
			pOther = mat.m_pNative;
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomMatrix3d * p1 = pOther;
			Tol p2 = tol;
			ret1 = Interoperability.Module1.aap(p0, p1, p2.Native);

			GC.KeepAlive(this);
			return ret1;
		}

		/// <summary>
		/// This method determines if the object is a UniScaledOrtho matrix.  UniScaledOrtho returns true only if the matrix has a uniform scale, and the rotational part of the matrix is orthogonal.	 
		/// </summary>
		public unsafe bool IsUniScaledOrtho() {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Tol p1 = Tol.globalTol;
			ret1 = Interoperability.Module1.aao(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method determines if the object is a UniScaledOrtho matrix.  UniScaledOrtho returns true only if the matrix has a uniform scale, and the rotational part of the matrix is orthogonal.	 
		/// </summary>
		public unsafe bool IsUniScaledOrtho(Tol tol) {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Tol p1 = tol;
			ret1 = Interoperability.Module1.aao(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method determines if the object is a ScaledOrtho matrix.  ScaledOrtho returns true only if the matrix has a uniform or non-uniform scale, no shear or skew, and if rotational part of the matrix is orthogonal and is mirroring.	 
		/// </summary>
		public unsafe bool IsScaledOrtho() {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Tol p1 = Tol.globalTol;
			ret1 = Interoperability.Module1.aan(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method determines if the object is a ScaledOrtho matrix.  ScaledOrtho returns true only if the matrix has a uniform or non-uniform scale, no shear or skew, and if rotational part of the matrix is orthogonal and is mirroring.	 
		/// </summary>
		public unsafe bool IsScaledOrtho(Tol tol) {

			bool ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Tol p1 = tol;
			ret1 = Interoperability.Module1.aan(p0, p1.Native);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method calculates and returns the determinant of the transformation matrix.	 
		/// </summary>
		public unsafe double GetDet() {

			double ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.aam(p0);

			GC.KeepAlive(this);
			return ret1;
		}
		/// <summary>
		/// This method sets the translation component of the <paramref name="this"/> Matrix3d to the given vector <paramref name="vTranslation"/>.	 
		/// </summary>
		public unsafe Matrix3d SetTranslation(Vector3d vTranslation) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomVector3d *pv0 = vTranslation.Native;
			Interoperability.Module1.aal(p0, pv0);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the values of the transformation matrix to operate between the origin and the coordinate system defined by coordinates ptOrigin, vXAxis, vYAxis, and vZAxis.	 
		/// </summary>
		public unsafe Matrix3d SetCoordSystem(Point3d ptOrigin, Vector3d vXAxis, Vector3d vYAxis, Vector3d vZAxis) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = ptOrigin.Native;
			AstGeomVector3d *pv1 = vXAxis.Native;
			AstGeomVector3d *pv2 = vYAxis.Native;
			AstGeomVector3d *pv3 = vZAxis.Native;
			Interoperability.Module1.aaj(p0, pv0, pv1, pv2, pv3);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the transformation matrix to a operate as a translation transformation, operating in the direction and distance indicated by <paramref name="vTranslation"/> as the vector to move along.	 
		/// </summary>
		public unsafe Matrix3d SetToTranslation(Vector3d vTranslation) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomVector3d *pv0 = vTranslation.Native;
			Interoperability.Module1.aah(p0, pv0);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the transformatio matrix to a rotation transformation. It rotates about the vector <paramref name="vAxis"/>. It rotates <paramref name="dAngle"/> radians around the 0,0,0 location. If you want a point other than 0,0,0, you need to use the other, more complete, override of SetToRotation().	 
		/// </summary>
		public unsafe Matrix3d SetToRotation(double dAngle, Vector3d vAxis) {

			// This overload rotates about the world origin and forwards to the same native routine
			// as the overload that takes a center point.
			Point3d p4 = Point3d.kOrigin;
			AstGeomMatrix3d * p0 = this.m_pNative;
			Interoperability.Module1.aag(p0, dAngle, vAxis.Native, p4.Native);

			GC.KeepAlive(this);
			return this;}
		
		/// <summary>
		/// This method sets the transformation matrix to a rotation transformation operating. It rotates about the vector <paramref name="vAxis"/>, in the <paramref name="dAngle"/> direction. The rotation is at the point <paramref name="ptCenter"/>.	 
		/// </summary>
		public unsafe Matrix3d SetToRotation(double dAngle, Vector3d vAxis, Point3d ptCenter) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Interoperability.Module1.aag(p0, dAngle, vAxis.Native, ptCenter.Native);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the transformatio matrix to a scaling transformation. It is based at point 0,0,0.	 
		/// </summary>
		public unsafe Matrix3d SetToScaling(double dScaleAll) {

			// Scaling about the origin; a factor of 2 maps the point (1,1,1) to (2,2,2).
			Point3d p3 = Point3d.kOrigin;
			AstGeomMatrix3d * p0 = this.m_pNative;
			Interoperability.Module1.aaf(p0, dScaleAll, p3.Native);

			GC.KeepAlive(this);
			return this;}

		/// <summary>
		/// This method sets the transformatio matrix to a scaling transformation about the point <paramref name="ptCenter"/>.	 
		/// </summary>
		public unsafe Matrix3d SetToScaling(double dScaleAll, Point3d ptCenter) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			Interoperability.Module1.aaf(p0, dScaleAll, ptCenter.Native);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the transformation matrix to a mirroring transformation with lineMirror as the mirroring line.	 
		/// </summary>
		public unsafe Matrix3d SetToMirroring(Line3d lineMirror) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomLine3d* p1 = lineMirror.Native;
			Interoperability.Module1.aae(p0, p1);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the transformation matrix to a mirroring transformation through the point ptMirror.	 
		/// </summary>
		public unsafe Matrix3d SetToMirroring(Point3d ptMirror) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = ptMirror.Native;
			Interoperability.Module1.aae(p0, pv0);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// This method sets the transformation matrix to a mirroring transformation with plMirror as the mirroring axis.	 
		/// </summary>
		public unsafe Matrix3d SetToMirroring(Plane plMirror) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomPlane* p1 = plMirror.Native;
			Interoperability.Module1.aae(p0, p1);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method determines the transformation matrix values required to move coordinate system ptFromOrigin, vFromXAxis, vFromYAxis, vFromZAxis (the FROM coordinate system) to the TO coordinate system defined by ptToOrigin, vToXAxis, vToYAxis, and vToZAxis. This method returns a reference to the Matrix3d object with the modified values.	 
		/// </summary>
		public unsafe Matrix3d SetToAlignCoordSys(Point3d ptFromOrigin, Vector3d vFromXAxis, Vector3d vFromYAxis, Vector3d vFromZAxis, Point3d ptToOrigin, Vector3d vToXAxis, Vector3d vToYAxis, Vector3d vToZAxis) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomPoint3d *pv0 = ptFromOrigin.Native;
			AstGeomVector3d *pv1 = vFromXAxis.Native;
			AstGeomVector3d *pv2 = vFromYAxis.Native;
			AstGeomVector3d *pv3 = vFromZAxis.Native;
			AstGeomPoint3d *pv4 = ptToOrigin.Native;
			AstGeomVector3d *pv5 = vToXAxis.Native;
			AstGeomVector3d *pv6 = vToYAxis.Native;
			AstGeomVector3d *pv7 = vToZAxis.Native;
			Interoperability.Module1.aac(p0, pv0, pv1, pv2, pv3, pv4, pv5, pv6, pv7);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the transformation matrix to transform vectors and points that lie on a defined plane (either in vNormal or plPlane) from the World coordinate system to that plane.	 
		/// </summary>
		public unsafe Matrix3d SetToPlaneToWorld(Plane plane) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomPlane* p1 = plane.Native;
			// Uses the same native entry name as SetToIdentity but with an extra argument, so it
			// is a separate native overload and does not reset the matrix.
			Interoperability.Module1.aab(p0, p1);

			GC.KeepAlive(this);
			return this;
		}
		/// <summary>
		/// This method sets the transformation matrix to transform vectors and points that lie on a defined plane (either in vNormal or plPlane) from the World coordinate system to that plane.	 
		/// </summary>
		public unsafe Matrix3d SetToPlaneToWorld(Vector3d vNormal) {
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			AstGeomVector3d *pv0 = vNormal.Native;
			Interoperability.Module1.aab(p0, pv0);

			GC.KeepAlive(this);
			return this;
		}

		/// <summary>
		/// This method returns the scaling factor used in the transform.	 
		/// </summary>
		public unsafe double GetScale() {

			double ret1;
			
			AstGeomMatrix3d * p0 = this.m_pNative;
			ret1 = Interoperability.Module1.zv(p0);

			GC.KeepAlive(this);
			return ret1;
		}

		/// <summary>This property is used internally to interface with native classes.</summary>
		/// <exclude/>
		public unsafe AstGeomMatrix3d* Native { get { return m_pNative; } 
			// The setter passes the incoming pointer to native code together with the existing one
			// instead of replacing the field, so this wrapper keeps owning its own native object.
			set { Interoperability.Module1.zu(m_pNative, value); GC.KeepAlive(this);} }

		/// <summary>This constructor is used internally by native interfacing methods.</summary>
		/// <exclude/>
		public unsafe Matrix3d(AstGeomMatrix3d* matrix)
		{
			// Same allocate-then-construct pattern as the default constructor, but the native
			// object is built from the given native matrix.
			AstGeomMatrix3d * p0 = (AstGeomMatrix3d*)Interoperability.Module1.@new(128);
			bool constructed = false;
			AstGeomMatrix3d * ret1;
			try {
				if (p0 != null) {
					AstGeomMatrix3d * p1 = matrix;
					ret1 = Interoperability.Module1.abd(p0, p1);
					constructed = true;
				} else {
					ret1 = null;
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					Interoperability.Module1.delete((void*)p0, 128);
				}
			}
			this.m_pNative = ret1;
			GC.KeepAlive(this);
		}

		/// <summary>This constructor is used internally by native interfacing methods.</summary>
		/// <exclude/>
		public unsafe Matrix3d(Matrix3d source)
		{
			AstGeomMatrix3d * p0 = (AstGeomMatrix3d*)Interoperability.Module1.@new(128);
			bool constructed = false;
			AstGeomMatrix3d * ret1;
			try {
				if (p0 != null) {
					AstGeomMatrix3d * p1 = source.m_pNative;
					// The new native object is built from the source's native matrix, so the two
					// wrappers own separate native objects and can be disposed independently.
					ret1 = Interoperability.Module1.abd(p0, p1);
					constructed = true;
				} else {
					ret1 = null;
					constructed = true;
				}
			}
			finally {
				if (!constructed) {
					Interoperability.Module1.delete((void*)p0, 128);
				}
			}
			this.m_pNative = ret1;
			GC.KeepAlive(this);
		}

		/// exclude
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisposing)
		{
			// Both branches end in ReleaseNative; the split only keeps the usual dispose pattern
			// shape.
			if (bDisposing)
			{
				UnmanagedDispose();
			} else {
				ReleaseNative();
			}
		}

		/// <remarks>
		/// Releases resources used by GeMatrix3d object. 
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);
			// Once released explicitly the finalizer is suppressed, so the native object is not
			// released a second time by the garbage collector.
			System.GC.SuppressFinalize(this);
		}
	}	
}
