using System; // For Exceptions, Math
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Core;

namespace Acoustics
{
	/// <summary>
	/// Sound field resulting from sound sources.
	/// </summary>
	public class SoundField {

		/// <summary>
		///	Returns SoundField from SpaceLattice and SoundPoint.
		/// </summary>
		/// <param name="spaceLattice">SpaceLattice</param>
		/// <param name="soundPoint">SoundPoint</param>
		/// <returns name="soundField">SoundField</returns>
		[CanUpdatePeriodically(false)]
		public static SoundField BySpaceLatticeAndSoundPoint(SpaceLattice spaceLattice, Point soundPoint, double radius = Constants.BigDistance, double intensity = 1.0, double absorption = 0.0) {

			// Check parameters
			if (spaceLattice == null) {
				throw new ArgumentNullException("spaceLattice");
			}
			if (soundPoint == null) {
				throw new ArgumentNullException("soundPoint");
			}

			// Create sound field
			return new SoundField(spaceLattice,soundPoint,radius,intensity,absorption);
		}

		/// <summary>
		///	Returns SoundField from SpaceLattice and SoundSystem.
		/// </summary>
		/// <param name="spaceLattice">SpaceLattice</param>
		/// <param name="soundSystem">SoundSystem</param>
		/// <returns name="soundField">SoundField</returns>
		[CanUpdatePeriodically(false)]
		public static SoundField BySpaceLatticeAndSoundSystem(SpaceLattice spaceLattice, SoundSystem soundSystem, double radius = Constants.BigDistance, double intensity = 1.0, double absorption = 0.0) {

			// Check parameters
			if (spaceLattice == null) {
				throw new ArgumentNullException("spaceLattice");
			}
			if (soundSystem == null) {
				throw new ArgumentNullException("soundSystem");
			}

			// Create sound field
			return new SoundField(spaceLattice,soundSystem,radius,intensity,absorption);
		}

		internal SoundField(SpaceLattice spaceLattice, Point soundPoint, double radius, double intensity, double absorption)
		{
			spaceLattice_ = spaceLattice;
			scale_ = spaceLattice_.scale();
			// Radius is turned into a whole number of lattice steps, rounding up and capped at
			// int.MaxValue, e.g. radius 5 at resolution 2 gives 3.
			radial_width_ = Convert.ToInt32(Math.Min(Math.Ceiling(radius/spaceLattice_.resolution()),2147483647.0));
			var soundPoint_pt = new CliWrapper.point1(Convert.ToInt32(soundPoint.X*scale_),Convert.ToInt32(soundPoint.Y*scale_));
			intensity_factor_ = intensity;
			// Absorption is given per unit distance and is rescaled to one lattice step of length
			// resolution/1.4, e.g. absorption 0.5 at resolution 1.4 stays 0.5.
			absorption_coeff_ = 1.0 - Math.Pow(1.0-absorption,spaceLattice_.resolution()/1.4);
			sound_system_ = new CliWrapper.SoundSystemMM(soundPoint_pt);
			sound_field_ = new CliWrapper.SoundFieldMM(spaceLattice.pathLatticeMM(),sound_system_,
				radial_width_,intensity_factor_,absorption_coeff_);
		}

		internal SoundField(SpaceLattice spaceLattice, SoundSystem soundSources, double radius, double intensity, double absorption)
		{
			spaceLattice_ = spaceLattice;
			scale_ = spaceLattice_.scale();
			radial_width_ = Convert.ToInt32(Math.Min(Math.Ceiling(radius/spaceLattice_.resolution()),2147483647.0));
			var sound_system_pts = new List<CliWrapper.point1>();
			// Each source point is snapped to the nearest lattice cell the same way as single
			// sources.
			foreach (Point soundPoint in soundSources.soundPoints) {
				var soundPoint_pt = new CliWrapper.point1(Convert.ToInt32(soundPoint.X*scale_),Convert.ToInt32(soundPoint.Y*scale_));
				sound_system_pts.Add(soundPoint_pt);
			}
			intensity_factor_ = intensity;
			absorption_coeff_ = 1.0 - Math.Pow(1.0-absorption,spaceLattice_.resolution()/1.4);
			// Local intensities are passed as given; BySoundPoints passes an empty list.
			sound_system_ = new CliWrapper.SoundSystemMM(sound_system_pts,soundSources.localIntensities);
			sound_field_ = new CliWrapper.SoundFieldMM(spaceLattice.pathLatticeMM(),sound_system_,
				radial_width_,intensity_factor_,absorption_coeff_);
		}

		/// <summary>
		/// Comparison wavelength for given acoustic model
		/// </summary>
		/// <returns name="wavelength">Comparison wavelength</returns>
		public static double Wavelength(SoundField soundField) {
			return soundField.wavelength();
		}

		internal double wavelength() {
			// Converts the field's wavelength width from lattice steps to model units.
			return spaceLattice_.resolution()*sound_field_.wavelength_width();
		}

		internal SpaceLattice spaceLattice
		{
			get{ return this.spaceLattice_;}
		}

		internal CliWrapper.SoundFieldMM soundFieldMM
		{
			get{ return this.sound_field_;}
		}

		private SpaceLattice spaceLattice_;
		private double scale_;
		private int radial_width_;
		private double intensity_factor_;
		private double absorption_coeff_;
		private CliWrapper.SoundSystemMM sound_system_;
		private CliWrapper.SoundFieldMM sound_field_;
	}

	/// <summary>
	/// Collection of sound sources and local intensities.
	/// </summary>
	public class SoundSystem {

		/// <summary>
		///	Returns sound system from points.
		/// </summary>
		/// <param name="soundPoints">SoundPoints</param>
		/// <returns name="soundSystem">SoundSystem</returns>
		[CanUpdatePeriodically(false)]
		public static SoundSystem BySoundPoints(List<Point> soundPoints) {

			// Check parameters
			if (soundPoints == null) {
				throw new ArgumentNullException("soundPoints");
			}

			return new SoundSystem(soundPoints);
		}

		/// <summary>
		///	Returns SoundSystem from sound points and local intensities.
		/// </summary>
		/// <param name="soundPoints">SoundPoints</param>
		/// <param name="localIntensities">Corresponding local intensities</param>
		/// <returns name="soundSystem">SoundSystem</returns>
		[CanUpdatePeriodically(false)]
		public static SoundSystem BySoundPointsAndIntensities(List<Point> soundPoints, List<double> localIntensities) {

			// Check parameters
			if (soundPoints == null) {
				throw new ArgumentNullException("soundPoints");
			}
			if (localIntensities == null) {
				throw new ArgumentNullException("localIntensities");
			}

			return new SoundSystem(soundPoints,localIntensities);
		}

		internal SoundSystem(List<Point> soundPoints)
		{
			// The caller's list is kept, not copied, so later changes to it affect this system.
			this.sound_points_ = soundPoints;
			this.local_intensities_ = new List<double>();
		}

		internal SoundSystem(List<Point> soundPoints, List<double> localIntensities)
		{
			this.sound_points_ = soundPoints;
			this.local_intensities_ = localIntensities;
		}

		internal List<Point> soundPoints
		{
			get{ return this.sound_points_;}
		}

		internal List<double> localIntensities
		{
			get{ return this.local_intensities_;}
		}

		private List<Point> sound_points_;
		private List<double> local_intensities_;

	} // SoundSystem


	/// <summary>
	///	An audibility grid representing
	/// audible areas
	/// </summary>
	public class AudibilityGrid {

		/// <summary>
		///	Given sound field, returns the audibility grid
		///	of points at which sound can be audible
		/// </summary>
		/// <param name="soundField">Sound Field</param>
		/// <returns name="audibilityGrid">Audibility grid</returns>
		/// <search>auditory</search>
		[CanUpdatePeriodically(false)]
		public static AudibilityGrid BySoundField(SoundField soundField)
		{
			// Check that sound field is non-zero
			if (soundField == null) {
				throw new ArgumentNullException("soundField");
			}

			// Return AudibilityGrid containing locations with non-zero
			// level of audibility
			return new AudibilityGrid(soundField);
		}

		/// <summary>
		///	Given array of sound fields, returns the audibility grid
		///	that represents compound field made by the union of the given input
		///	sound fields
		/// </summary>
		/// <param name="SoundFields">List of Sound Fields</param>
		/// <returns name="audibilityGrid">Audibility grid</returns>
		/// <search>auditory</search>
		[CanUpdatePeriodically(false)]
		public static AudibilityGrid ByUnion(List<SoundField> SoundFields)
		{
			// Check that sound field is non-zero
			if (SoundFields == null) {
				throw new ArgumentNullException("SoundFields");
			}

			// Return AudibilityGrid containing locations with non-zero
			// level of audibility
			return new AudibilityGrid(SoundFields,Operation.Max);
		}

		/// <summary>
		///	Given array of sound fields, returns the audibility grid
		///	that represents compound field made by the intersection of the
		/// given input sound fields
		/// </summary>
		/// <param name="SoundFields">List of Sound Fields</param>
		/// <returns name="audibilityGrid">Audibility grid</returns>
		/// <search>auditory</search>
		[CanUpdatePeriodically(false)]
		public static AudibilityGrid ByIntersection(List<SoundField> SoundFields)
		{
			// Check that sound field is non-zero
			if (SoundFields == null) {
				throw new ArgumentNullException("SoundFields");
			}

			// Return AudibilityGrid containing locations with non-zero
			// level of audibility
			return new AudibilityGrid(SoundFields,Operation.Min);
		}

		internal AudibilityGrid(SoundField soundField)
		{
			// The lattice is shared with the sound field rather than copied.
			lattice_ = soundField.soundFieldMM.lattice;
			scale_ = soundField.spaceLattice.scale();
		}

		internal AudibilityGrid(List<SoundField> SoundFields, Operation op)
		{
			// With an empty list both lattice_ and scale_ stay at defaults, so ValueAtPoint
			// returns 0 and the other accessors fail on the null lattice.
			if (SoundFields.Count > 0) {
				var soundFieldsMM = new List<CliWrapper.SoundFieldMM>();
				foreach (SoundField soundField in SoundFields) {
					soundFieldsMM.Add(soundField.soundFieldMM);
				}
				if (op == Operation.Min) {
					// 0 combines fields by minimum for intersection, 1 by maximum for union.
					lattice_ = CliWrapper.SoundFieldMM.get_lattice_op(soundFieldsMM, 0);
				} else {
					lattice_ = CliWrapper.SoundFieldMM.get_lattice_op(soundFieldsMM, 1);
				}
				// The first field's scale is used for all, so the fields are expected to share one
				// lattice scale.
				scale_ = SoundFields[0].spaceLattice.scale();
			}
		}

		/// <summary>
		///	Returns matrix of values in audibility grid
		/// </summary>
		/// <returns name="values">Values</returns>
		[CanUpdatePeriodically(true)]
		public IEnumerable<IEnumerable<double>> Values()
		{
			List<int> xValues = lattice_.x_coordinates;
			List<int> yValues = lattice_.y_coordinates;
			int xLen = xValues.Count;
			int yLen = yValues.Count;
			var returnValues = new double[xLen][];
			for (int i = 0; i < xLen; ++i) {
				returnValues[i] = new double[yLen];
				for (int j = 0; j < yLen; ++j) {
					// Grid cells absent from the lattice read as 0 rather than failing.
					using (var checkPoint = new CliWrapper.point1(xValues[i],yValues[j])) {
						if (lattice_ == null || lattice_.contains(checkPoint) == false) {
							returnValues[i][j] = 0.0;
						} else {
							returnValues[i][j] = lattice_.at(checkPoint);
						}
					}
				}
			}
			return returnValues;
		}

		/// <summary>
		///	Returns value of audibility at given point
		/// </summary>
		/// <returns name="value">Value</returns>
		[CanUpdatePeriodically(true)]
		public double ValueAtPoint(Point point)
		{
			if ( point == null || lattice_ == null ) {
				return 0.0;
			}

			// The point is rounded to the nearest lattice cell before lookup.
			var checkPoint = new CliWrapper.point1(Convert.ToInt32(point.X*scale_), Convert.ToInt32(point.Y*scale_));
			if ( lattice_.contains(checkPoint) == false ) {
				return 0.0;
			}

			return lattice_.at(checkPoint);
		}

		/// <summary>
		///	Returns x coordinates
		/// </summary>
		/// <returns name="xCoordinates">x Coordinates</returns>
		[CanUpdatePeriodically(true)]
		public List<double> XCoordinates() {
			var result = new List<double>();
			foreach (int val in lattice_.x_coordinates) {
				result.Add(((double)val)/scale_);
			}
			return result;
		}

		/// <summary>
		///	Returns y coordinates
		/// </summary>
		/// <returns name="yCoordinates">y Coordinates</returns>
		[CanUpdatePeriodically(true)]
		public List<double> YCoordinates() {
			var result = new List<double>();
			foreach (int val in lattice_.y_coordinates) {
				result.Add(((double)val)/scale_);
			}
			return result;
		}

		/// <summary>
		///	Returns points in audibility grid
		/// </summary>
		/// <returns name="points">Points</returns>
		[CanUpdatePeriodically(true)]
		public List<List<Point>> Points()
		{
			var returnPoints = new List<List<Point>>();
			foreach (var gridRow in lattice_.points) {
				var gridPoints = new List<Point>();
				foreach (var gridPoint in gridRow) {
					gridPoints.Add(Point.ByCoordinates((double)gridPoint.x()/scale_, (double)gridPoint.y()/scale_));
				}
				returnPoints.Add(gridPoints);
			}
			return returnPoints;
		}

		/// <summary>
		///	Returns surface defining grid bounds
		/// </summary>
		/// <returns name="surface">Surface</returns>
		[CanUpdatePeriodically(true)]
		public Surface Surface()
		{
			var lowerPoint = lattice_.lower_point();
			var upperPoint = lattice_.upper_point();


			// The four corners go counter-clockwise from the lower bound to give a rectangle for
			// the perimeter surface.
			var p1 = Point.ByCoordinates(lowerPoint.x()/scale_,lowerPoint.y()/scale_);
			var p2 = Point.ByCoordinates(upperPoint.x()/scale_,lowerPoint.y()/scale_);
			var p3 = Point.ByCoordinates(upperPoint.x()/scale_,upperPoint.y()/scale_);
			var p4 = Point.ByCoordinates(lowerPoint.x()/scale_,upperPoint.y()/scale_);


			Surface s = Autodesk.DesignScript.Geometry.Surface.ByPerimeterPoints(new List<Point>(){ p1, p2, p3, p4 });
			// The surface has been built, so the corner points are no longer needed.
			p1.Dispose();
			p2.Dispose();
			p3.Dispose();
			p4.Dispose();

			return s;

		}

		internal enum Operation
		{
		    Min,
		    Max
		}

		private CliWrapper.LatticeMM lattice_;
		private double scale_;

	}


}
