/*
 * Converts native blocks of ints, doubles, points, planes, vectors, vertex data and polylines into
 * managed arrays. Each converter reads the element count from the first int of the block and
 * allocates a managed array of that length. It then fetches element i, in order from 0, through an
 * index accessor in Module1. Primitive elements are copied by dereferencing the returned pointer,
 * and geometry elements are wrapped with the matching type's pointer constructor. None of these
 * methods free the native block.
 */
namespace Autodesk.AdvanceSteel.Geometry
{
    public sealed partial class GeInteropServices
    {
        /// <summary>
        /// The class holds no instance state, and every converter is static.
        /// </summary>
        public GeInteropServices()
        {

        }

        public static unsafe int[] MgdIntArray(NativeBlock32I* ints)
        {
            int i;
            // The count comes from the block's first four bytes. A count of 0 gives an empty array
            // without calling Module1, and a negative count makes the array allocation throw
            // OverflowException.
            int nSize = *(int*)ints;
            int[] arr = new int[nSize];
            for (i = 0; i < nSize; ++i)
            {
                // Each int is copied into arr by value, so later changes to the native block do
                // not show up in the returned array. MgdDoubleArray copies doubles the same way.
                unsafe{ int*v = Module1.akm(ints, i); arr[i] = *v; }
            }
            return arr;
        }

        public static unsafe double[] MgdDoubleArray(NativeBlock32H* doubles)
        {
            int i;
            int nSize = *(int*)doubles;
            double[] arr = new double[nSize];
            for (i = 0; i < nSize; ++i)
            {
                unsafe{ double*v = Module1.kx(doubles, i); arr[i] = *v; }
            }
            return arr;
        }

        public static unsafe Point3d[] MgdPointArray(NativeBlock32C* points)
        {
            int i;
            int nSize = *(int*)points;
            Point3d[] mgdPointArr = new Point3d[nSize];
            for (i = 0; i < nSize; ++i)
            {
                // Each point is wrapped through Point3d's pointer constructor. The two
                // MgdPointArray overloads differ only in block type, which selects 3D or 2D
                // points.
                unsafe{ AstGeomPoint3d* p = Module1.ky(points, i); mgdPointArr[i] = new Point3d(p); }
            }
            return mgdPointArr;
        }

        public static unsafe Point2d[] MgdPointArray(NativeBlock32B* points)
        {
            int i;
            int nSize = *(int*)points;
            Point2d[] mgdPointArr = new Point2d[nSize];
            for (i = 0; i < nSize; ++i)
            {
                unsafe{ AstGeomPoint2d* p = Module1.kz(points, i); mgdPointArr[i] = new Point2d(p); }
            }
            return mgdPointArr;
        }

        public static unsafe Plane[] MgdPlaneArray(NativeBlock32A* planes)
        {
            int i;
            int nSize = *(int*)planes;
            Plane[] mgdPlaneArr = new Plane[nSize];
            for (i = 0; i < nSize; ++i)
            {
                // Each plane is wrapped through Plane's pointer constructor. Like the other
                // converters, it reads indices 0 to nSize - 1 and nothing beyond them.
                unsafe{ AstGeomPlane* pPlane = Module1.lh(planes, i); mgdPlaneArr[i] = new Plane(pPlane); }
            }
            return mgdPlaneArr;
        }

        public static unsafe Vector3d[] MgdVectorArray(NativeBlock32F* vectors)
        {
            int i;
            int nSize = *(int*)vectors;
            Vector3d[] mgdVecArr = new Vector3d[nSize];
            for (i = 0; i < nSize; ++i)
            {
                unsafe{ AstGeomVector3d* p = Module1.lc(vectors, i); mgdVecArr[i] = new Vector3d(p); }
            }
            return mgdVecArr;
        }

        public static unsafe Vector2d[] MgdVectorArray(NativeBlock32E* vectors)
        {
            int i;
            int nSize = *(int*)vectors;
            Vector2d[] mgdVecArr = new Vector2d[nSize];
            for (i = 0; i < nSize; ++i)
            {
                unsafe{ AstGeomVector2d* p = Module1.lf(vectors, i); mgdVecArr[i] = new Vector2d(p); }
            }
            return mgdVecArr;
        }

        public static unsafe VertexInfo[] MgdVertexArray(NativeBlock32G* vertexs)
        {
            int i;
            int nSize = *(int*)vertexs;
            VertexInfo[] mgdVertArr = new VertexInfo[nSize];
            for (i = 0; i < nSize; ++i)
            {
                // Vertex entries are wrapped by VertexInfo's pointer constructor, one per index.
                unsafe{ AstGeomVertexInfo* p = Module1.lk(vertexs, i); mgdVertArr[i] = new VertexInfo(p); }
            }
            return mgdVertArr;
        }

        public static unsafe Polyline3d[] MgdPolylineArray(NativeBlock32D* polylines)
        {
            int i;
            int nSize = *(int*)polylines;
            Polyline3d[] mgdCurveArr = new Polyline3d[nSize];
            for (i = 0; i < nSize; ++i)
            {
                // Polylines follow the same count-then-index pattern, each wrapped in a
                // Polyline3d.
                unsafe{ AstGeomPolyline3d* p = Module1.ln(polylines, i); mgdCurveArr[i] = new Polyline3d(p); }
            }
            return mgdCurveArr;
        }
    }
}
