using Elements.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArchSitePlan.DebugModel.BHoMExtensions
{
    /// <summary>
    /// Converts BHoM geometry to Hypar geometry.
    /// </summary>
    public static class BHoMExtensions
    {
        public static Vector3 ToHypar(this BH.oM.Geometry.Point point)
        {
            return new Vector3(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// A PolyCurve gives the conversions of its curves, in order. Any curve other than a Line, a Polyline
        /// or a PolyCurve throws NotSupportedException.
        /// </summary>
        public static List<BoundedCurve> ToHypar(this BH.oM.Geometry.ICurve curve)
        {
            switch (curve)
            {
                case BH.oM.Geometry.Line line:
                    return new List<BoundedCurve> { new Line(line.Start.ToHypar(), line.End.ToHypar()) };
                case BH.oM.Geometry.Polyline polyline:
                    return new List<BoundedCurve> { new Polyline(polyline.ControlPoints.Select(p => p.ToHypar()).ToList()) };
                case BH.oM.Geometry.PolyCurve polyCurve:
                    return polyCurve.Curves.ToHypar();
                default:
                    throw new NotSupportedException($"Cannot convert a {curve.GetType().Name} to Hypar.");
            }
        }

        public static List<BoundedCurve> ToHypar(this IEnumerable<BH.oM.Geometry.ICurve> curves)
        {
            return curves.SelectMany(c => c.ToHypar()).ToList();
        }
    }
}
