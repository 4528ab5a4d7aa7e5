// Stand-in for the native geometry kernel's polyline vertex access that part 018 calls through 013's Polyline3d
// (reading a vertex and its information, appending one), on the polyline layout of Polylines.cs.
namespace Autodesk.AdvanceSteel.Interoperability
{
	internal unsafe partial class Module1
	{
		/// <summary>Copies the vertex at the index into pt; 0 when the index is out of range.</summary>
		internal static int GetVertexAt(AstGeomPolyline3d* p, int index, AstGeomPoint3d* pt)
		{
			if (index < 0 || index >= *Poly.Count(p))
			{
				return 0;
			}
			Ge.Copy(pt, Poly.V(p, index), 3);
			return 1;
		}

		/// <summary>Copies the vertex information at the index into info; 0 when the index is out of range.</summary>
		internal static int GetVertexInfoAt(AstGeomPolyline3d* p, int index, AstGeomVertexInfo* info)
		{
			if (index < 0 || index >= *Poly.Count(p))
			{
				return 0;
			}
			Ge.Copy(info, Poly.V(p, index) + Poly.VI, 9);
			return 1;
		}

		/// <summary>Adds the vertex with its information after the last one.</summary>
		internal static void AppendVertex(AstGeomPolyline3d* p, AstGeomPoint3d* pt, AstGeomVertexInfo* info)
		{
			Poly.Append(p, (double*)pt, (double*)info);
		}
	}
}
