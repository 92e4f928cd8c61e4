/*
 * Lets BHoM curves and points be drawn in the shared debug model. Each overload converts its input
 * with ToHypar and passes the result, with the same material and vertical offset, to the matching
 * DEBUGMODEL overload, which decides what is added or returned.
 */
using ArchSitePlan.DebugModel.BHoMExtensions;
using Elements;
using Elements.Geometry;
using System.Linq;
using System.Collections.Generic;

namespace ArchSitePlan.DebugModel
{
    public static class BhomDebugExtensions
    {

        /// <summary>
        /// Convert BHoM Curve to Hypar BoundedCurve and create Debug Model Element
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="material"></param>
        /// <param name="zMovt"></param>
        /// <returns></returns>
        public static List<Element> Debug(this BH.oM.Geometry.ICurve curve, Material material = null, double zMovt = 0)
        {
            return DEBUGMODEL.Debug(curve.ToHypar(), material, zMovt);
           
        }

        public static List<Element> Debug(this IEnumerable<BH.oM.Geometry.ICurve> curves, Material material = null, double zMovt = 0)
        {
            return DEBUGMODEL.Debug(curves.ToHypar(), material, zMovt);
        }

        public static Element Debug(this BH.oM.Geometry.Point point, double radius = 0.15, Material material = null, double zMovt = 0)
        {
            return DEBUGMODEL.Debug(point.ToHypar(), radius, material, zMovt);
        }

        public static List<Element> Debug(this IEnumerable<BH.oM.Geometry.Point> points, double radius = 0.15, Material material = null, double zMovt = 0)
        {
            // Each point is drawn on its own, so the list holds one element per input point, in
            // input order.
            return points.Select(x => Debug(x, radius, material, zMovt)).ToList();
        }
    }
}
