// Stand-in for Hypar Elements' geometry (namespaces Elements.Geometry and Elements.Geometry.Solids), which
// NuGet does not serve here: only the members that the library and the other stand-ins call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elements.Geometry
{
    public static class NumberExtensions
    {
        public static bool ApproximatelyEquals(this double value, double other)
        {
            return Math.Abs(value - other) < 1e-5;
        }
    }

    public struct Vector3
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Vector3(double x, double y, double z = 0)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 XAxis => new Vector3(1, 0, 0);
        public static Vector3 YAxis => new Vector3(0, 1, 0);
        public static Vector3 ZAxis => new Vector3(0, 0, 1);

        public double Length() => Math.Sqrt(X * X + Y * Y + Z * Z);
        public Vector3 Unitized() => this * (1 / Length());

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator *(Vector3 v, double s) => new Vector3(v.X * s, v.Y * s, v.Z * s);
    }

    /// <summary>
    /// Channels run from 0 to 1. A named colour is looked up by System.Drawing and is opaque.
    /// </summary>
    public struct Color
    {
        public double Red { get; set; }
        public double Green { get; set; }
        public double Blue { get; set; }
        public double Alpha { get; set; }

        public Color(double red, double green, double blue, double alpha)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public Color(string name)
        {
            var c = System.Drawing.Color.FromName(name);
            this = new Color(c.R / 255.0, c.G / 255.0, c.B / 255.0, c.A / 255.0);
        }
    }

    /// <summary>
    /// A placement: Origin plus the X, Y and Z axes that a local point's coordinates scale.
    /// </summary>
    public class Transform
    {
        public Vector3 Origin { get; private set; }
        public Vector3 XAxis { get; private set; }
        public Vector3 YAxis { get; private set; }
        public Vector3 ZAxis { get; private set; }

        public Transform() : this(new Vector3(0, 0, 0))
        {
        }

        /// <param name="rotation">Degrees about Z.</param>
        public Transform(Vector3 origin, double rotation = 0)
        {
            var radians = rotation * Math.PI / 180;
            Origin = origin;
            XAxis = new Vector3(Math.Cos(radians), Math.Sin(radians), 0);
            YAxis = new Vector3(-Math.Sin(radians), Math.Cos(radians), 0);
            ZAxis = Vector3.ZAxis;
        }

        public Vector3 OfVector(Vector3 v) => XAxis * v.X + YAxis * v.Y + ZAxis * v.Z;
        public Vector3 OfPoint(Vector3 p) => Origin + OfVector(p);

        /// <summary>
        /// The transform that applies this one first and then other.
        /// </summary>
        public Transform Concatenated(Transform other)
        {
            return new Transform
            {
                Origin = other.OfPoint(Origin),
                XAxis = other.OfVector(XAxis),
                YAxis = other.OfVector(YAxis),
                ZAxis = other.OfVector(ZAxis)
            };
        }

        /// <summary>
        /// Moves this transform in place.
        /// </summary>
        public void Move(double x, double y, double z)
        {
            Origin += new Vector3(x, y, z);
        }
    }

    public abstract class BoundedCurve
    {
        /// <summary>
        /// A copy of the same kind of curve with every point transformed.
        /// </summary>
        public abstract BoundedCurve Transformed(Transform transform);
    }

    public class Line : BoundedCurve
    {
        public Vector3 Start { get; }
        public Vector3 End { get; }

        /// <summary>
        /// Start and end are not compared in this stub; Elements' Line throws when they are the
        /// same point.
        /// </summary>
        public Line(Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;
        }

        public Line(Vector3 start, Vector3 direction, double length) : this(start, start + direction.Unitized() * length)
        {
        }

        public override BoundedCurve Transformed(Transform transform)
        {
            return new Line(transform.OfPoint(Start), transform.OfPoint(End));
        }
    }

    public class Polyline : BoundedCurve
    {
        public IList<Vector3> Vertices { get; }

        public Polyline(IList<Vector3> vertices)
        {
            Vertices = vertices.ToList();
        }

        public override BoundedCurve Transformed(Transform transform)
        {
            return new Polyline(Vertices.Select(transform.OfPoint).ToList());
        }
    }

    /// <summary>
    /// A closed polyline: the last vertex joins the first.
    /// </summary>
    public class Polygon : Polyline
    {
        /// <summary>
        /// No vertex count is checked in this stub; Elements' Polygon throws when given fewer than
        /// three vertices.
        /// </summary>
        public Polygon(IList<Vector3> vertices) : base(vertices)
        {
        }

        public override BoundedCurve Transformed(Transform transform)
        {
            return new Polygon(Vertices.Select(transform.OfPoint).ToList());
        }
    }

    public class Circle
    {
        public Vector3 Center { get; }
        public double Radius { get; }

        public Circle(Vector3 center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        /// <summary>
        /// A polygon of that many vertices on the circle, the first on its +X side.
        /// </summary>
        public Polygon ToPolygon(int divisions)
        {
            return new Polygon(Enumerable.Range(0, divisions)
                .Select(i => 2 * Math.PI * i / divisions)
                .Select(a => Center + new Vector3(Math.Cos(a), Math.Sin(a)) * Radius).ToList());
        }
    }

    public class Vertex
    {
        public Vector3 Position { get; }

        public Vertex(Vector3 position)
        {
            Position = position;
        }
    }

    public class Triangle
    {
        public IList<Vertex> Vertices { get; }

        public Triangle(Vertex a, Vertex b, Vertex c)
        {
            Vertices = new List<Vertex> { a, b, c };
        }
    }

    public class Mesh
    {
        public List<Vertex> Vertices { get; } = new List<Vertex>();
        public List<Triangle> Triangles { get; } = new List<Triangle>();

        public Vertex AddVertex(Vector3 position)
        {
            var vertex = new Vertex(position);
            Vertices.Add(vertex);
            return vertex;
        }

        public Triangle AddTriangle(Vertex a, Vertex b, Vertex c)
        {
            var triangle = new Triangle(a, b, c);
            Triangles.Add(triangle);
            return triangle;
        }
    }

    /// <summary>
    /// Min may be larger than Max; Length is then negative.
    /// </summary>
    public class Domain1d
    {
        public double Min { get; }
        public double Max { get; }
        public double Length => Max - Min;

        public Domain1d(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    public class Profile
    {
        public Polygon Perimeter { get; }
        public IList<Polygon> Voids { get; }

        public Profile(Polygon perimeter, IList<Polygon> voids = null)
        {
            Perimeter = perimeter;
            Voids = voids ?? new List<Polygon>();
        }
    }
}

namespace Elements.Geometry.Solids
{
    public class Extrude
    {
        public Profile Profile { get; }
        public double Height { get; }
        public Transform LocalTransform { get; set; }

        public Extrude(Profile profile, double height)
        {
            Profile = profile;
            Height = height;
        }
    }
}
