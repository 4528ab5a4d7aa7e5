namespace Autodesk.AdvanceSteel.Geometry;

/// <summary>
/// The other half of Point3d, as part 018 calls it: its y and z, read and written in the native block after x, as x
/// is.
/// </summary>
public partial class Point3d
{
	public unsafe double y
	{
		get { return ((double*)m_pNative)[1]; }
		set { ((double*)m_pNative)[1] = value; }
	}

	public unsafe double z
	{
		get { return ((double*)m_pNative)[2]; }
		set { ((double*)m_pNative)[2] = value; }
	}
}

/// <summary>
/// The other half of Vector3d, as part 018 calls it: its coordinates, the native block's first three doubles.
/// </summary>
public partial class Vector3d
{
	public unsafe double x
	{
		get { return ((double*)m_pNative)[0]; }
		set { ((double*)m_pNative)[0] = value; }
	}

	public unsafe double y
	{
		get { return ((double*)m_pNative)[1]; }
		set { ((double*)m_pNative)[1] = value; }
	}

	public unsafe double z
	{
		get { return ((double*)m_pNative)[2]; }
		set { ((double*)m_pNative)[2] = value; }
	}
}

/// <summary>
/// The other half of Vector3d, as part 018 calls it: the Y and Z axes, and a vector's opposite.
/// </summary>
public partial class Vector3d
{
	public static Vector3d kYAxis
	{
		get { return new Vector3d(0.0, 1.0, 0.0); }
	}

	public static Vector3d kZAxis
	{
		get { return new Vector3d(0.0, 0.0, 1.0); }
	}

	public static Vector3d operator -(Vector3d vector)
	{
		return new Vector3d(-vector.x, -vector.y, -vector.z);
	}
}
