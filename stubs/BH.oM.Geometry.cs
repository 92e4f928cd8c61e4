// Stand-in for BHoM's geometry object model (namespace BH.oM.Geometry), which NuGet does not serve here:
// plain data with settable properties, as BHoM's object model is.
using System.Collections.Generic;

namespace BH.oM.Geometry
{
    public interface ICurve
    {
    }

    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class Line : ICurve
    {
        public Point Start { get; set; }
        public Point End { get; set; }
    }

    public class Polyline : ICurve
    {
        public List<Point> ControlPoints { get; set; } = new List<Point>();
    }

    public class PolyCurve : ICurve
    {
        public List<ICurve> Curves { get; set; } = new List<ICurve>();
    }
}
