using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Analysis;

namespace Autodesk.Revit.DB.ResultsBuilder
{
	/// <summary>
	/// This class represents nodal reactions.
	/// </summary>
	public class NodeReactions : NodeResults
	{
		double ky;
		/// <summary>
		/// Get or set the Ky coefficient of the reaction.
		/// </summary>
		public double Ky
		{
			get { return ky; }
			set { ky = value; }
		}
		double kz;
		/// <summary>
		/// Get or set the Kz coefficient of the reaction.
		/// </summary>
		public double Kz
		{
			get { return kz; }
			set { kz = value; }
		}
	}

	/// <summary>
	/// The StoreyResults contains the structural analysis results attributed to a given level.
	/// </summary>
	public class StoreyResults
	{
		#region Private class members

		/// <summary>
		/// Every field starts at zero, zero vectors or an empty name, and the public surface only
		/// has getters.
		/// </summary>
		string name = "";
		double mass = 0;
		XYZ e0 = new XYZ();
		XYZ e1 = new XYZ();
		double ix = 0;
		double iy = 0;
		double iz = 0;
		XYZ rigidity = new XYZ();
		XYZ gravity = new XYZ();
		double level = 0;
		double height = 0;
		double ux = 0;
		double uy = 0;
		double drux = 0;
		double druy = 0;
		double maxux = 0;
		double maxuy = 0;
		double minux = 0;
		double minuy = 0;
		double fx = 0;
		double fxToColumns = 0;
		double fxToWalls = 0;
		double fy = 0;
		double fyToColumns = 0;
		double fyToWalls = 0;
		double fz = 0;
		double fzToColumns = 0;
		double fzToWalls = 0;
		double mx = 0;
		double my = 0;
		double mz = 0;
		#endregion

		#region Public properties

		/// <summary>
		/// The mass of all the structural elements at a given level (expressed in Tonne).
		/// </summary>
		public double Mass
		{
			get { return mass; }
		}
		/// <summary>
		/// The level name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
		/// <summary>
		/// The vertex E0 corresponding to the minimum X, Y, Z value of the building (expressed in mm).
		/// </summary>
		public XYZ E0
		{
			get { return e0; }
		}
		/// <summary>
		/// The vertex E1 corresponding to the maximum  X, Y, Z value of the building (expressed in mm).
		/// </summary>
		public XYZ E1
		{
			get { return e1; }
		}
		/// <summary>
		/// The mass weighted moment of Inertia about the X axis (expressed in Tonne*m^2).
		/// </summary>
		public double Ix
		{
			get { return ix; }
		}
		/// <summary>
		/// The mass weighted moment of Inertia about the Y axis (expressed in Tonne*m^2).
		/// </summary>
		public double Iy
		{
			get { return iy; }
		}
		/// <summary>
		/// The mass weighted moment of Inertia about the Z axis (expressed in Tonne*m^2).
		/// </summary>
		public double Iz
		{
			get { return iz; }
		}
		/// <summary>
		/// The rigidity is defined as the shear force times the story heigth divided by the amount of the drift.
		/// This quantity shows how big the resistance of a structural element is to its deformation.
		/// The higher the rigidity, the more resistance to deformation the component is. The rigidity is 
		/// expressed in KN/mm.
		/// </summary>
		public XYZ R
		{
			get { return rigidity; }
		}
		/// <summary>
		/// The components of the gravity force (expressed in KN).
		/// </summary>
		public XYZ G
		{
			get { return gravity; }
		}
		/// <summary>
		/// The elevation of the building at the level (expressed in mm).
		/// </summary>
		public double Level
		{
			get { return level; }
		}
		/// <summary>
		/// The height of the level (expressed in mm).
		/// </summary>
		public double Height
		{
			get { return height; }
		}
		/// <summary>
		/// The displacement magnitude along X axis of the centre of mass at a given level (expressed in mm).
		/// </summary>
		public double Ux
		{
			get { return ux; }
		}
		/// <summary>
		/// The displacement magnitude along Y axis of the centre of mass at a given level (expressed in mm).
		/// </summary>
		public double Uy
		{
			get { return uy; }
		}
		/// <summary>
		/// The lateral drift of the peak displacement along the X axis (expressed  in mm).
		/// </summary>
		public double DriftUx
		{
			get { return drux; }
		}
		/// <summary>
		/// The lateral drift of the peak displacement along the Y axis (expressed in mm).
		/// </summary>
		public double DriftUy
		{
			get { return druy; }
		}
		/// <summary>
		/// The peak displacements along the X axis (expressed in mm).
		/// </summary>
		public double MaxUx
		{
			get { return maxux; }
		}
		/// <summary>
		/// The peak displacements along the Y axis (expressed in mm).
		/// </summary>
		public double MaxUy
		{
			get { return maxuy; }
		}
		/// <summary>
		/// The minimum displacements along the X axis (expressed in mm).
		/// </summary>
		public double MinUx
		{
			get { return minux; }
		}
		/// <summary>
		/// The minimum displacements along the Y axis (expressed in mm).
		/// </summary>
		public double MinUy
		{
			get { return minuy; }
		}
		/// <summary>
		/// The sum of forces at a given level along the X axis (expressed in KN).
		/// </summary>
		public double ReducedFx
		{
			get { return fx; }
		}
		/// <summary>
		/// The sum of forces at a given level acting on columns along the X axis (expressed in KN).
		/// </summary>
		public double ReducedFxToColumns
		{
			get { return fxToColumns; }
		}
		/// <summary>
		/// The sum of forces at a given level acting on walls along the X axis (expressed in KN).
		/// </summary>
		public double ReducedFxToWalls
		{
			get { return fxToWalls; }
		}
		/// <summary>
		/// The sum of forces at a given level along the Y axis (expressed in KN).
		/// </summary>
		public double ReducedFy
		{
			get { return fy; }
		}
		/// <summary>
		/// The sum of forces at a given level acting on columns along the Y axis (expressed in KN).
		/// </summary>
		public double ReducedFyToColumns
		{
			get { return fyToColumns; }
		}
		/// <summary>
		/// The sum of forces at a given level acting on walls along the Y axis (expressed in KN).
		/// </summary>
		public double ReducedFyToWalls
		{
			get { return fyToWalls; }
		}
		/// <summary>
		/// The sum of forces at a given level along the Z axis (expressed in KN).
		/// </summary>
		public double ReducedFz
		{
			get { return fz; }
		}
		/// <summary>
		/// The sum of forces at a given level acting on columns along the Z axis (expressed in KN).
		/// </summary>
		public double ReducedFzToColumns
		{
			get { return fzToColumns; }
		}
		/// <summary>
		/// The sum of forces at a given level acting on walls along the Z axis (expressed in KN).
		/// </summary>
		public double ReducedFzToWalls
		{
			get { return fzToWalls; }
		}
		/// <summary>
		/// The sum of moments at a given level about the X axis (expressed in KN*m).
		/// </summary>
		public double ReducedMx
		{
			get { return mx; }
		}
		/// <summary>
		/// The sum of moments at a given level about the Y axis (expressed in KN*m).
		/// </summary>
		public double ReducedMy
		{
			get { return my; }
		}
		/// <summary>
		/// The sum of moments at a given level about the Z axis (expressed in KN*m).
		/// </summary>
		public double ReducedMz
		{
			get { return mz; }
		}
		#endregion

	}

	/// <summary>
	/// This class defines the parameters used to build a SurfaceGraph.
	/// </summary>
	public class SurfaceGraphParameters
	{
		#region Class implementation

		XYZ directionX;
		XYZ directionZ;
		SurfaceGraphDirectionType directionType;
		UnitsSystem unitsSystem;

		/// <summary>
		/// The constructor of this class.
		/// </summary>
		public SurfaceGraphParameters()
					: this(UnitsSystem.Unknown)
		{
		}

		/// <summary>
		/// The constructor of this class.
		/// </summary>
		/// <param name="unitsSystem">System of measurements to be used.</param>
		public SurfaceGraphParameters(UnitsSystem unitsSystem)
		{
			// Default frame is X along global X with a zero Z. LocalCoordinateSystem reads a zero
			// Z as global Z, which gives a plane parallel to global XY.
			directionType = SurfaceGraphDirectionType.Default;
			directionX = XYZ.BasisX;
			directionZ = XYZ.Zero;
			this.unitsSystem = unitsSystem;
		}

		/// <summary>
		/// The constructor of this class.
		/// </summary>
		/// <param name="unitsSystem">System of measurements to be used.</param>
		/// <param name="localCoordinateSystem">A custom local coordinate system.</param>
		public SurfaceGraphParameters( UnitsSystem unitsSystem, Transform localCoordinateSystem )
		{
			// Only the X and Z bases are kept. Y is rebuilt later in LocalCoordinateSystem, so the
			// transform's Y basis and origin are dropped.
			directionType = SurfaceGraphDirectionType.CustomLocalPlane;
			directionX = localCoordinateSystem.BasisX;
			directionZ = localCoordinateSystem.BasisZ;
			this.unitsSystem = unitsSystem;
		}

		/// <summary>
		/// Get or set the plane X axis of SurfaceGraphParameters.
		/// </summary>
		public XYZ DirectionX
		{
			get { return directionX; }
			set { directionX = value; }
		}

		/// <summary>
		/// Get or set the plane Z axis of SurfaceGraphParameters
		/// </summary>
		public XYZ DirectionZ
		{
			get { return directionZ; }
			set { directionZ = value; }
		}

		/// <summary>
		/// Get the local plane used for SurfaceGraph.
		/// </summary>
		public Transform LocalCoordinateSystem
		{
			get 
			{
				// Rebuilt on every read, with the origin at zero. Y = Z × X, for example X=(1,0,0)
				// and Z=(0,0,1) give Y=(0,1,0). Nothing is normalized, so Y has unit length only
				// if X and Z are unit and perpendicular.
				Transform lcs = Transform.Identity;
				lcs.BasisX = directionX;
				lcs.BasisZ = directionZ;
				if( lcs.BasisZ.IsZeroLength() )
					lcs.BasisZ = XYZ.BasisZ; // The local XY-plane is parallel to global XY-plane.
				lcs.BasisY = lcs.BasisZ.CrossProduct( lcs.BasisX );
				return lcs; 
			}
		}

		/// <summary>
		/// Get or set the direction type of SurfaceGraphParameters.
		/// </summary>
		public SurfaceGraphDirectionType DirectionType
		{
			get { return directionType; }
			set { directionType = value; }
		}

		/// <summary>
		/// Get or set the Units System of SurfaceGraphParameters.
		/// </summary>
		public UnitsSystem UnitsSystem
		{
			get { return unitsSystem; }
			set { unitsSystem = value; }
		}
		#endregion
	}

	/// <summary>
	/// A vector in three-dimensional space. Points in the local coordinate system are represented by (X, Y, Z).
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("X={x}, Y={y}, Z={z}")]
	class Vector3
	{
		double x = 0;
		double y = 0;
		double z = 0;

		/// <summary>
		/// Local X coordinate.
		/// </summary>
		public double X
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// Local Y coordinate.
		/// </summary>
		public double Y
		{
			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// Local Z coordinate.
		/// </summary>
		public double Z
		{
			get { return z; }
			set { z = value; }
		}

		/// <summary>
		/// Length of this vector.
		/// </summary>
		public double Length
		{
			get
			{
				return System.Math.Sqrt(x * x + y * y + z * z);
			}
		}

		/// <summary>
		/// Default empty constructor.
		/// </summary>
		public Vector3()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="v">Original vector.</param>
		public Vector3(Vector3 v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}

		/// <summary>
		/// Constructs point from coordinates.
		/// </summary>
		/// <param name="x">Local X coordinate</param>
		/// <param name="y">Local Y coordinate</param>
		/// <param name="z">Local Z coordinate</param>
		public Vector3(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// The cross product (multiplication) operation on two Vectors.
		/// </summary>
		/// <param name="other">The other Vector in multiplication.</param>
		/// <returns>The product vector.</returns>
		public Vector3 CrossProduct(Vector3 other)
		{
			// Right-handed cross product, for example (1,0,0) × (0,1,0) = (0,0,1).
			return new Vector3(y * other.z - other.y * z, other.x * z - x * other.z,
			   x * other.y - other.x * y);
		}

		/// <summary>
		/// The multiplication operation on a Vector and a scalar.
		/// </summary>
		/// <param name="v">The Vector in multiplication.</param>
		/// <param name="c">The scalar in multiplication.</param>
		/// <returns>The product vector.</returns>
		public static Vector3 operator *(Vector3 v, double c)
		{
			// Returns a scaled copy and leaves the operand unchanged. Only vector * scalar is
			// defined, not scalar * vector.
			Vector3 result = new Vector3(v);

			result.x *= c;
			result.y *= c;
			result.z *= c;
			return result;
		}

		/// <summary>
		/// This function returns a new Vector which has the same direction as this Vector,
		/// and a length of 1.  If the length of this Vector is 0, this function will return
		/// a vector will all zeros.
		/// </summary>
		/// <returns>The normalized vector.</returns>
		public Vector3 Normalize()
		{
			Vector3 result = new Vector3(this);
			double length = Length;

			// This is an exact zero test. Only a zero vector comes back unchanged, and very short
			// vectors are still divided. Example: (3,0,4) has length 5 and becomes (0.6,0,0.8).
			if (length != 0)
			{
				result.x /= length;
				result.y /= length;
				result.z /= length;
			}

			return result;
		}
	}
}

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
	/// <summary>Describes the EventArgs for the event sent by the server when the analytical results have changed.</summary>
	public class ResultsDescriptorsChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new ResultsDescriptorsChangedEventArgs Object.
		/// </summary>
		/// <param name="action">
		/// The action.
		/// </param>
		public ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction action)
		{
			// Action is fixed at construction. Document and Descriptors stay null until the sender
			// sets them.
			Action = action;
		}

		/// <summary>
		/// Gets or Sets the Document.
		/// </summary>
		public Document Document { get; set; }
		/// <summary>
		/// Gets the Action.
		/// </summary>
		public ResultsDescriptorsChangedAction Action { get; private set; }
		/// <summary>
		/// Gets or Sets the list of Descriptors.
		/// </summary>
		public List<ResultsPackageDescriptor> Descriptors { get; set; }
	}
}
