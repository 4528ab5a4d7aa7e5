// Stand-in for the visual-programming host's geometry library: points, vectors, lines and bounding boxes,
// with the members that the node libraries call, computing plainly in double precision.
using System;
using Autodesk.DesignScript.Interfaces;

namespace Autodesk.DesignScript.Geometry
{
    /// <summary>Base of every geometry object; the host frees them with Dispose.</summary>
    public abstract class Geometry : IDisposable, IGraphicItem
    {
        public void Dispose()
        {
        }

        /// <summary>Adds the geometry's vertices to the render package.</summary>
        public virtual void Tessellate(IRenderPackage package, TessellationParameters parameters)
        {
        }
    }

    public class Point : Geometry
    {
        private Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static Point ByCoordinates(double x, double y)
        {
            return new Point(x, y, 0);
        }

        public static Point ByCoordinates(double x, double y, double z)
        {
            return new Point(x, y, z);
        }

        public override void Tessellate(IRenderPackage package, TessellationParameters parameters)
        {
            package.AddPointVertex(X, Y, Z);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"Point(X = {X}, Y = {Y}, Z = {Z})");
        }
    }

    public class Vector
    {
        private Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        public static Vector ByCoordinates(double x, double y, double z)
        {
            return new Vector(x, y);
        }
    }

    public class Line : Geometry
    {
        private Line(Point start, Point end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public Point StartPoint { get; }
        public Point EndPoint { get; }

        public static Line ByStartPointEndPoint(Point startPoint, Point endPoint)
        {
            if (startPoint == null) throw new ArgumentNullException("startPoint");
            if (endPoint == null) throw new ArgumentNullException("endPoint");
            return new Line(startPoint, endPoint);
        }

        public override void Tessellate(IRenderPackage package, TessellationParameters parameters)
        {
            package.AddLineStripVertex(StartPoint.X, StartPoint.Y, StartPoint.Z);
            package.AddLineStripVertex(EndPoint.X, EndPoint.Y, EndPoint.Z);
            package.AddLineStripVertexCount(2);
        }
    }

    /// <summary>An axis-aligned box, given by its lower and upper corners.</summary>
    public class BoundingBox : Geometry
    {
        // The node libraries only read a box that the host hands them; the host builds it from its corners.
        public BoundingBox(Point min, Point max)
        {
            MinPoint = min;
            MaxPoint = max;
        }

        public Point MinPoint { get; }
        public Point MaxPoint { get; }
    }
}
