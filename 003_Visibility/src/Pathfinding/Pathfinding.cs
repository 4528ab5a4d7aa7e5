using System; // For Exceptions, Math
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using Core;

namespace Pathfinding
{
	/// <summary>
	/// Object representing a route from start to end point.
	/// </summary>
	public class Route {

		/// <summary>
		///	Returns route from start geometry point to end geometry.
		/// </summary>
		/// <param name="pathField">Path field</param>
		/// <param name="otherPoint">Other point</param>
		/// <returns name="route">Route</returns>
		[CanUpdatePeriodically(false)]
		public static Route ByPathField(PathField pathField, Point otherPoint) {

			// Check parameters
			if (pathField == null) {
				throw new ArgumentNullException("pathField");
			}
			if (otherPoint == null) {
				throw new ArgumentNullException("otherPoint");
			}

			// Get resolution of SpaceLattice
			var scale = pathField.scale;

			// Obtain route
			var other_pt = new CliWrapper.point1(
				Convert.ToInt32(otherPoint.X*scale),
				Convert.ToInt32(otherPoint.Y*scale)
			);
			// The query point becomes the start of the route unless pathField.reverse is set, in
			// which case the field's end point is the start.
			CliWrapper.route route = pathField.pathField.find_route(other_pt, pathField.reverse);

			// Create and return route object
			return new  Route(pathField.spaceLattice, other_pt, pathField.endPoint, pathField.reverse, route);
		}

		/// <summary>
		///	Returns a route from start geometry point to end geometry.
		/// </summary>
		/// <param name="spaceLattice">Space lattice</param>
		/// <param name="startPoint">Start point</param>
		/// <param name="endPoint">End point</param>
		/// <returns name="route">Route</returns>
		[CanUpdatePeriodically(false)]
		public static Route BySpaceLattice(SpaceLattice spaceLattice, Point startPoint, Point endPoint) {

			// Check parameters
			if (spaceLattice == null) {
				throw new ArgumentNullException("spaceLattice");
			}
			if (startPoint == null) {
				throw new ArgumentNullException("startPoint");
			}
			if (endPoint == null) {
				throw new ArgumentNullException("endPoint");
			}

			// Obtain route
			var start_pt = new CliWrapper.point1(
				Convert.ToInt32(startPoint.X*spaceLattice.scale()),
				Convert.ToInt32(startPoint.Y*spaceLattice.scale())
			);
			var end_pt = new CliWrapper.point1(
				Convert.ToInt32(endPoint.X*spaceLattice.scale()),
				Convert.ToInt32(endPoint.Y*spaceLattice.scale())
			);
			CliWrapper.route route = spaceLattice.pathLatticeMM().find_route(start_pt, end_pt);

			// Create and return route object
			return new Route(spaceLattice, start_pt, end_pt, false, route);
		}

		/// <summary>
		/// Holds lattice coordinates, already multiplied by scale; accessors divide by scale to
		/// return model units.
		/// </summary>
		internal Route(SpaceLattice spaceLattice, CliWrapper.point1 startPoint, CliWrapper.point1 endPoint, bool reverse, CliWrapper.route route)
		{
			this.spaceLattice_ = spaceLattice;
			this.scale_ = spaceLattice.scale();
			this.start_pt_ = startPoint;
			this.end_pt_ = endPoint;
			this.reverse_ = reverse;
			this.route_ = route;
		}

		/// <summary>
		///	Returns number of points making up route
		/// </summary>
		public int Count()
		{
			int n_pts = route_.size();
			// A one-point route between two distinct cells is reported as two points so the curve
			// still joins start and end.
			if (n_pts == 1)
			{
				if (this.start_pt_.x() != this.end_pt_.x() || this.start_pt_.y() != this.end_pt_.y())
				{
					// Start and end points are different. Artificially
					// add end point back in.
					return 2;
				}
			}

			return n_pts;

		}

		/// <summary>
		///	Returns x position of the route at given entry index
		/// </summary>
		public double XPositionAtIndex(int index)
		{
			// Divides by scale to turn lattice units back into model units, e.g. 250 at scale 100
			// gives 2.5.
			return (double)route_.x(index)/scale_;
		}

		/// <summary>
		///	Returns y position of the route at given entry index
		/// </summary>
		public double YPositionAtIndex(int index)
		{
			return (double)route_.y(index)/scale_;
		}

		void tidy(  int tidyIterations,
					out double[] moved_ptX, out double[] moved_ptY)
		{
			// Count may exceed route_.size() by one, so the endpoint slots are filled from
			// start_pt_ and end_pt_ rather than from route_.
			int n_pts = Count();
			moved_ptX = new double[n_pts]; moved_ptY = new double[n_pts];

			// A reversed route runs from end to start, so the fixed endpoints swap.
			if (this.reverse_) {
				// Set first and last coordinates
				moved_ptX[0] = this.end_pt_.x();
				moved_ptY[0] = this.end_pt_.y();
				moved_ptX[n_pts-1] = this.start_pt_.x();
				moved_ptY[n_pts-1] = this.start_pt_.y();
			} else {
				// Set first and last coordinates
				moved_ptX[0] = this.start_pt_.x();
				moved_ptY[0] = this.start_pt_.y();
				moved_ptX[n_pts-1] = this.end_pt_.x();
				moved_ptY[n_pts-1] = this.end_pt_.y();
			}
			// Set intermediate points
			for (int n = 1; n < (n_pts-1); ++n) {
				moved_ptX[n] = route_.x(n);
				moved_ptY[n] = route_.y(n);
			}

			// Perform tidy portion of algorithm
			var last_ptX = new double[n_pts];
			var last_ptY = new double[n_pts];
			// Each pass reads the previous pass's positions from last_pt, so neighbours moved in
			// the same pass do not affect each other.
			for (int t = 0; t < tidyIterations; ++t) {
				// Save intermediate coordinates
				for (int n = 0; n < n_pts; ++n) {
					last_ptX[n] = moved_ptX[n];
					last_ptY[n] = moved_ptY[n];
				}

				for (int n = 1; n < (n_pts-1); ++n) {
					// Mean position of two surrounding points
					double posX = (last_ptX[n-1] + last_ptX[n+1])*0.5;
					double posY = (last_ptY[n-1] + last_ptY[n+1])*0.5;

					// On the final pass the target is halved again toward the current point, e.g.
					// current 10 with neighbour mean 14 gives 12.
					if (t == (tidyIterations-1)) {
						// On last tidy, keep away from existing obstacles
						posX = (posX+last_ptX[n])*0.5;
						posY = (posY+last_ptY[n])*0.5;
					}

					// Move towards new position while checking for obstacles
					bool check_path = true;
					bool zero_move = false;
					// Both stay at point n unless a neighbour lookup below moves them.
					var n_pt1 = new CliWrapper.pointMM(route_.x(n), route_.y(n));
					var n_pt2 = new CliWrapper.pointMM(route_.x(n), route_.y(n));
					if (Math.Abs(posX-route_.x(n)) < 1.0E-6 && Math.Abs(posY-route_.y(n)) < 1.0E-6) {
						// Resultant move will be zero, so skip obstacle checks
						zero_move = true;
					}
					if (check_path && !zero_move) {
						// Check normal of line from point n-1 to point n
						double n_normX = 0.0, n_normY = 0.0;
						Utils.normalizedVector(route_.x(n),route_.y(n),route_.x(n-1),route_.y(n-1),out n_normX,out n_normY);
						// Swapping the components gives a perpendicular to the segment; signs are
						// then flipped to face the target position.
						double offsetX = n_normY;
						double offsetY = n_normX;
						if ((posX-route_.x(n))*offsetX < 0) { offsetX = -offsetX; }
						if ((posY-route_.y(n))*offsetY < 0) { offsetY = -offsetY; }
						// A zero product means the segment to n-1 is horizontal or vertical, so
						// unit steps round to whole lattice offsets.
						if ((route_.x(n-1)-route_.x(n))*(route_.y(n-1)-route_.y(n)) == 0) {
							// n_normX and n_normY are axis-aligned
							int norm_press = Convert.ToInt32(n_normX);
							int offset_press = Convert.ToInt32(offsetX);
							int n_normY_i = Convert.ToInt32(n_normY);
							int offsetY_i = Convert.ToInt32(offsetY);
							n_pt1 = spaceLattice_.pathLatticeMM().getNeighbor(route_.x(n),route_.y(n),
															offset_press,offsetY_i);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n),route_.y(n),
																offset_press,offsetY_i);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n-1),route_.y(n-1),
																offset_press-norm_press,
																offsetY_i-n_normY_i);
						} else {
							// n_normX and n_normY are diagonals, so need to check more closely
							int norm_XX = Convert.ToInt32(1.4*n_normX);
							int norm_YY = Convert.ToInt32(1.4*n_normY);
							int offset_XX = Convert.ToInt32(1.4*offsetX);
							int offset_YY = Convert.ToInt32(1.4*offsetY);
							n_pt1 = spaceLattice_.pathLatticeMM().getNeighbor(route_.x(n),route_.y(n),
																(norm_XX+offset_XX)/2,
																(norm_YY+offset_YY)/2);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n),route_.y(n),
																(norm_XX+offset_XX)/2,
																(norm_YY+offset_YY)/2);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n-1),route_.y(n-1),
																(offset_XX-norm_XX)/2,
																(offset_YY-norm_YY)/2);
						}
					}
					if (check_path && !zero_move) {
						// Check normal of line from point n to point n+1
						double n_normX = 0.0, n_normY = 0.0;
						Utils.normalizedVector(route_.x(n),route_.y(n),route_.x(n+1),route_.y(n+1),out n_normX,out n_normY);
						double offsetX = n_normY;
						double offsetY = n_normX;
						if ((posX-route_.x(n))*offsetX < 0) { offsetX = -offsetX; }
						if ((posY-route_.y(n))*offsetY < 0) { offsetY = -offsetY; }
						if ((route_.x(n+1)-route_.x(n))*(route_.y(n+1)-route_.y(n)) == 0) {
							// n_normX and n_normY are axis-aligned
							int norm_press = Convert.ToInt32(n_normX);
							int offset_press = Convert.ToInt32(offsetX);
							int n_normY_i = Convert.ToInt32(n_normY);
							int offsetY_i = Convert.ToInt32(offsetY);
							n_pt2 = spaceLattice_.pathLatticeMM().getNeighbor(route_.x(n),route_.y(n),
															offset_press,offsetY_i);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n),route_.y(n),
																offset_press,offsetY_i);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n+1),route_.y(n+1),
																offset_press-norm_press,
																offsetY_i-n_normY_i);
						} else {
							// n_normX and n_normY are diagonals, so need to check more closely
							int norm_XX = Convert.ToInt32(1.4*n_normX);
							int norm_YY = Convert.ToInt32(1.4*n_normY);
							int offset_XX = Convert.ToInt32(1.4*offsetX);
							int offset_YY = Convert.ToInt32(1.4*offsetY);
							n_pt2 = spaceLattice_.pathLatticeMM().getNeighbor(route_.x(n),route_.y(n),
																(norm_XX+offset_XX)/2,
																(norm_YY+offset_YY)/2);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n),route_.y(n),
																(norm_XX+offset_XX)/2,
																(norm_YY+offset_YY)/2);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(route_.x(n+1),route_.y(n+1),
																(offset_XX-norm_XX)/2,
																(offset_YY-norm_YY)/2);
						}
					}
					// Checks that the two offset neighbours are connected, so the point cannot
					// slip between them across an obstacle.
					if (check_path && !zero_move) {
						// Check path between new points
						if (n_pt1.x() != n_pt2.x() || n_pt1.y() != n_pt2.y()) {
							double vecX = 0.0, vecY = 0.0;
							Utils.normalizedVector(n_pt1.x(),n_pt1.y(),n_pt2.x(),n_pt2.y(),out vecX,out vecY);
							int vecXdiag = Convert.ToInt32(1.4*vecX);
							int vecYdiag = Convert.ToInt32(1.4*vecY);
							check_path = check_path && spaceLattice_.pathLatticeMM().
															hasPath(n_pt1.x(),n_pt1.y(),vecXdiag,vecYdiag);
						}
					}

					if (check_path) {
						// Nothing is blocking path to new position
						// so move point slightly
						double dirX = 0.0, dirY = 0.0;
						Utils.normalizedVector(route_.x(n),route_.y(n),posX,posY,out dirX,out dirY);
						double dLon = Utils.length(posX-route_.x(n),posY-route_.y(n));
						// The move is capped at half the larger axis gap to point n+1 less one,
						// e.g. a gap of 6 allows at most 2.
						double dMax = Math.Max(0.0, Math.Max(Math.Abs(route_.x(n+1)-route_.x(n)),Math.Abs(route_.y(n+1)-route_.y(n)))/2.0 - 1.0);
						// When the checks fail the point keeps the value copied from the previous
						// pass.
						double dist = Math.Min(dLon,dMax);
						moved_ptX[n] = route_.x(n) + dirX*dist;
						moved_ptY[n] = route_.y(n) + dirY*dist;
					}
				}
			}
		}

		/// <summary>
		///	Returns geometry points representing route
		/// </summary>
		[CanUpdatePeriodically(false)]
		public IEnumerable<Point> Points(int tidyIterations = 0)
		{
			// Count is called several times; each call reads route_.size() again.
			var points = new Point[Count()];
			if (Count() > 0) {
				double[] moved_ptX; double[] moved_ptY;
				tidy(tidyIterations, out moved_ptX, out moved_ptY);

				for (int n = 0; n < Count(); ++n) {
					points[n] = Point.ByCoordinates(moved_ptX[n]/scale_,moved_ptY[n]/scale_);
				}
			}
			return points;
		}

		/// <summary>
		///	Returns curve representing route
		/// </summary>
		[CanUpdatePeriodically(false)]
		public PolyCurve Curve(int tidyIterations = 0)
		{
			// Obtain number of points representing route
			int n_pts = Count();

			// Check points exist for route
			PolyCurve curve = null;
			if (n_pts > 0) {
				var points = Points(tidyIterations).ToArray();
				// A single point cannot form a PolyCurve, so null is returned in that case.
				if (points.Length > 1) {
					curve = PolyCurve.ByPoints(points);
				}

				// Destroy points - we don't need them any more
				for (int n = 0; n < n_pts; ++n) {
					points[n].Dispose();
				}
			}

			// Return curve
			return curve;
		}

		private SpaceLattice spaceLattice_;
		private double scale_;
		private CliWrapper.point1 start_pt_;
		private CliWrapper.point1 end_pt_;
		private bool reverse_;
		private CliWrapper.route route_;
	}

	/// <summary>
	///	A class representing the
	///	common access to utility functions
	/// </summary>
	/// <search>pathfinding</search>
	internal class Utils {
		/// <summary>
		/// Normalized direction vectors from one point to another
		/// </summary>
		internal static void normalizedVector(double p1x, double p1y, double p2x, double p2y, out double vx, out double vy) {
			vx = p2x-p1x;
			vy = p2y-p1y;
			Utils.normalise(ref vx,ref vy);
		}

		/// <summary>
		/// Length of vector
		/// </summary>
		internal static double length(double x, double y) {
			return Math.Sqrt(x*x+y*y);
		}

		/// <summary>
		/// A zero-length vector yields (0, 0) instead of dividing by zero.
		/// </summary>
		internal static void normalise(ref double vx, ref double vy) {
			double vlen = Utils.length(vx,vy);
			if (vlen > 0) {
				vx = vx/vlen;
				vy = vy/vlen;
			} else {
				vx = 0.0;
				vy = 0.0;
			}
		}

	} // Utils
}
