/*
 * Small geometry helpers that turn a triangle or a circle into a polygon and build rectangles
 * centred on a transform's origin in its XY plane.
 */
using Elements.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace ArchSitePlan.DebugModel
{
    public static class HyparExtensions
    {
        public static Polygon ToPolygon(this Triangle triangle)
        {
            return new Polygon(triangle.Vertices.Select(v => v.Position).ToList());
        }

        public static Polygon ToPolygonalCircle(this Circle circle, int divisions = 6)
        {
            // With the default six divisions a circle becomes a hexagon.
            return circle.ToPolygon(divisions);
        }

        /// <summary>
        /// xSize and ySize are half widths along the transform's X and Y axes, so 1 and 2 give a 2
        /// by 4 rectangle, listed clockwise seen from its Z axis.
        /// </summary>
        public static Polygon CreateRectangle(Transform center, double xSize, double ySize)
        {
            var tr = center.Origin + (center.XAxis * xSize) + (center.YAxis * ySize);
            var br = center.Origin + (center.XAxis * xSize) - (center.YAxis * ySize);
            var bl = center.Origin - (center.XAxis * xSize) - (center.YAxis * ySize);
            var tl = center.Origin - (center.XAxis * xSize) + (center.YAxis * ySize);

            return new Polygon(new Vector3[] { tr, br, bl, tl });
        }

        public static IEnumerable<Polygon> CreateRectangles(List<Transform> centers, double xSize, double ySize)
        {
            var rectangles = new List<Polygon>();

            for (int i = 0; i < centers.Count; i++)
            {
                rectangles.Add(CreateRectangle(centers[i], xSize, ySize));
            }
            return rectangles;
        }
    }
}
