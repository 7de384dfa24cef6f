// Stand-in for Tekla Structures' Open API (Tekla.Structures.Geometry3d): only what SyneRio calls.
namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        public double X, Y, Z;

        public Point() { }

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(Point point) : this(point.X, point.Y, point.Z) { }
    }

    public class Vector : Point
    {
        public Vector() { }

        public Vector(double x, double y, double z) : base(x, y, z) { }

        public Vector(Point point) : base(point) { }
    }

    public class LineSegment
    {
        public Point Point1, Point2;

        public LineSegment(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }
    }

    public class CoordinateSystem
    {
        public Point Origin;
        public Vector AxisX, AxisY;

        public CoordinateSystem(Point origin, Vector axisX, Vector axisY)
        {
            Origin = origin;
            AxisX = axisX;
            AxisY = axisY;
        }
    }
}
