/*
 * Holds a fixed palette of named materials for debug geometry; each is one shared static instance,
 * so changing its properties changes it for every element that uses it.
 */
using Elements.Geometry;
using Elements;

namespace ArchSitePlan.DebugModel
{
    public static class DebugMaterials
    {
        public static Material Red = new Material("Red", new Elements.Geometry.Color("Red"), 0.1, 0.1);

        public static Material Gold = new Material("Gold", new Elements.Geometry.Color("Gold"), 0.1, 0.1);

        public static Material Blue = new Material("Blue", new Elements.Geometry.Color("Blue"), 0.1, 0.1);

        public static Material Green = new Material("Green", new Elements.Geometry.Color("Green"), 0.1, 0.1);

        public static Material Gray = new Material("Gray", new Elements.Geometry.Color("Gray"), 0.1, 0.1);

        public static Material Brown = new Material("Brown", new Elements.Geometry.Color("Brown"), 0.1, 0.1);

        public static Material Yellow = new Material("Yellow", new Elements.Geometry.Color("Yellow"), 0.1, 0.1);

        /// <summary>
        /// Unlike the named colours, this one is built from red, green, blue and alpha channels,
        /// with alpha 0.95.
        /// </summary>
        public static Material PurpleTransparent = new Material("Purple", new Elements.Geometry.Color(0.3, 0, 0.7, 0.95), 0.1, 0.1);

    }
}
