/*
 * Collects debug geometry in one static model and writes it out as a glb file for the system's
 * default viewer. Some Debug overloads add what they build straight to the shared model, such as
 * curves, polygons, points, meshes and frames. Others, for masses, extrudes and single text, only
 * build and return an element. Vertical offsets are applied as a world Z translation after an
 * element's own transform.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Elements;
using Elements.Geometry;
using System.Linq;
using Elements.Geometry.Solids;
using Elements.Serialization.glTF;
using Color = Elements.Geometry.Color;

namespace ArchSitePlan.DebugModel
{
    public static class DEBUGMODEL
    {
        private const string glbExtension = ".glb";
        private const double defaultTextSize = 0.5;
        private const string defaultPath = "%temp%";
        /// <summary>
        /// While this flag is set, OpenAsGlb returns without saving or opening anything.
        /// </summary>
        static bool _executingScript = false;

        /// <summary>
        /// The single model every adding overload writes into; elements pile up across calls until
        /// Reset or the HyparModel setter replaces it.
        /// </summary>
        static Model _hyparModel = new Model();
        public static Model HyparModel 
        {
            get 
            {
                return _hyparModel;
            }
            set 
            {
                _hyparModel = value;
            }
        } 

        public static void Reset()
        {
            _hyparModel = new Model();
        }

        /// <summary>
        /// The path is taken without an extension and .glb is always appended, so "site" is written
        /// as "site.glb" and "site.glb" as "site.glb.glb".
        /// </summary>
        public static string SaveAsGlb(string path = defaultPath)
        {
            // The default "%temp%" names the system's temp folder, where the model is then written as
            // DEBUGMODEL.glb.
            if (path == defaultPath)
            {
                path = Path.Combine(Path.GetTempPath(), nameof(DEBUGMODEL));
            }
            path += glbExtension;
            _hyparModel.ToGlTF(path);
            return path; 
        }

        /// <summary>
        /// Opens the received elements as a glb model with the default viewer in Windows
        /// </summary>
        /// <param name="elements"></param>
        public static void OpenAsGlb(this IEnumerable<Elements.Element> elements)
        {
            // Replaces the shared model rather than adding to it, so anything collected earlier is
            // not in the opened file.
            _hyparModel = new Model();
            _hyparModel.AddElements(elements);
            OpenAsGlb(defaultPath);
        }

        public static void OpenAsGlb(string path = defaultPath)
        {
            if (_executingScript)
            {
                return;
            }
            Process.Start(new ProcessStartInfo(SaveAsGlb(path)) { UseShellExecute = true });
        }


        public static List<Element> Debug(this IEnumerable<Extrude> extrudes, Material material = null, double zMovt = 0)
        {
            return extrudes.Select(x => Debug(x, material, zMovt)).ToList();
        }

        public static Element Debug(this Extrude extrude, Material material = null, double zMovt = 0)
        {
            var localTransform = extrude.LocalTransform == null ? new Transform() : extrude.LocalTransform;
            if (!zMovt.ApproximatelyEquals(0))
            {
                // The offset is concatenated after the local transform, so a solid moved 5 in X is
                // then raised zMovt along world Z.
                localTransform = localTransform.Concatenated(new Transform(new Vector3(0, 0, zMovt), 0));
            }
            // The mass is built with no material and copied again by the Mass overload, which sets
            // it; nothing is added to the shared model here.
            return Debug(
                new Mass(extrude.Profile, extrude.Height, null, localTransform)
                , material);
        }

        public static Element Debug(this Mass mass, Material material = null)
        {
            // The copy keeps the source's Id and Name, and overriding its material leaves the
            // caller's mass unchanged.
            Mass copiedMass = new Mass(mass.Profile, mass.Height, mass.Material, mass.Transform,
                mass.Representation, mass.IsElementDefinition, mass.Id, mass.Name);

            if (material != null)
            {
                copiedMass.Material = material;
            }

            return copiedMass;
        }

        public static List<Element> Debug(this IEnumerable<Mass> masses, Material material = null, double zMovt = 0)
        {
            var copies = masses.Select(x => Debug(x, material)).ToList();
            if (!zMovt.ApproximatelyEquals(0))
            {
                // As for an extrude, each copy is raised by zMovt in world Z after its own transform. The
                // caller's masses keep theirs.
                copies.ForEach(c => ((Mass)c).Transform = ((Mass)c).Transform.Concatenated(new Transform(new Vector3(0, 0, zMovt), 0)));
            }
            return copies;
        }

        public static void Debug(this Polygon p, Material material = null)
        {
            _hyparModel.AddElement(new ModelCurve(p, material));
        }

        public static void Debug(this IEnumerable<Polygon> polygonList, Material material = null)
        {
            polygonList.ToList().ForEach(polygon => polygon.Debug(material));
        }

        public static Element Debug(this BoundedCurve crv, Material material = null, double zMovt = 0)
        {
            // The curve is translated even when zMovt is 0, so a new curve is stored and the
            // caller's curve is not altered.
            crv = crv.Transformed(new Transform(new Vector3(0,0, zMovt), 0)) as BoundedCurve;
            ModelCurve mC = new ModelCurve(crv, material);
            _hyparModel.AddElement(mC, true);
            return mC;
        }

        public static List<Element> Debug(this IEnumerable<BoundedCurve> boundedCrvList, Material material = null, double zMovt = 0)
        {
            return boundedCrvList.Select(crv => Debug(crv, material, zMovt)).ToList();
        }

        /// <summary>
        /// Builds one separate text element per string, all at the same location, and adds none of
        /// them to the shared model.
        /// </summary>
        public static List<Element> Debug(this IEnumerable<string> text, Vector3 location, Vector3? facingDirection = null, Vector3? lineDirection = null,
            FontSize fontSize = FontSize.PT60, Elements.Geometry.Color? color = null)
        {
            facingDirection = facingDirection ?? Vector3.ZAxis;
            lineDirection = lineDirection ?? Vector3.XAxis;
            return text.Select(x => Debug(x, location, facingDirection, lineDirection, fontSize, color)).ToList();
        }

        public static Element Debug(this string text, Vector3 location, Vector3? facingDirection = null, Vector3? lineDirection = null,
            FontSize fontSize = FontSize.PT60, Elements.Geometry.Color? color = null)
        {
            // Missing directions default to facing world Z and reading along world X, so the text
            // lies flat in plan.
            facingDirection = facingDirection ?? Vector3.ZAxis;
            lineDirection = lineDirection ?? Vector3.XAxis;
            return new ModelText(
                    new List<(Vector3, Vector3, Vector3, string, Color?)>() { (location, facingDirection.Value, lineDirection.Value, text, color) },
                fontSize);
        }

        public static void DebugAsPolygons(this IEnumerable<Circle> circleList, Material material = null, double zMovt = 0)
        {
            circleList.ToList().ForEach(circ => circ.DebugAsPolygons(material, zMovt));
        }

        /// <summary>
        /// The circle is drawn as its six-sided polygon through the curve overload, so it is added
        /// to the shared model and raised by zMovt.
        /// </summary>
        public static Element DebugAsPolygons(this Circle circle, Material material = null, double zMovt = 0)
        {
            return Debug(circle.ToPolygonalCircle(), material, zMovt);
        }

        public static void Debug(this double distance)
        {
            // Moves the shared model's own transform instead of adding geometry; calls add up, so
            // 1 then 2 leaves it raised by 3.
            _hyparModel.Transform.Move(0, 0, distance);
        }

        public static void Debug(this List<Vector3> points, Material material = null)
        {
            _hyparModel.AddElements(new ModelPoints(points, material));
        }

        public static void Debug(this List<Vector3> points, double radius = 0.15, Material material = null)
        {
            points.ForEach(pt => pt.Debug(radius, material));
        }

        public static Element Debug(this Vector3 point, double radius = 0.15, Material material = null, double zMovt = 0)
        {
            return new Circle(point, radius).DebugAsPolygons(material, zMovt);
        }

        /// <summary>
        /// Strings are matched to points by index, so text needs at least as many entries as there
        /// are points; all labels go into one text element.
        /// </summary>
        public static void Debug(this List<Vector3> placementPoints, List<string> text, Elements.Geometry.Color? color = null)
        {
            var textVals = new List<(Vector3 location,
                    Vector3 facingDirection,
                    Vector3 lineDirection,
                    string value,
                    Elements.Geometry.Color? color)>();

            for (int i = 0; i < placementPoints.Count; i++)
            {
                textVals.Add((placementPoints[i], Vector3.ZAxis, Vector3.XAxis, text[i], color));
            }
            _hyparModel.AddElement(new ModelText(textVals, FontSize.PT60, 10));
        }


        public static void Debug(this Vector3 point, Material material = null)
        {
            _hyparModel.AddElement(new ModelPoints(new List<Vector3> { point }, material));
        }

        public static void Debug(this IEnumerable<Vector3> points, Material material = null)
        {
            _hyparModel.AddElements(new ModelPoints(points.ToList(), material));
        }

        public static void Debug(this IEnumerable<Transform> planes, double length = 0.3, Material colour = null)
        {
            planes.ToList().ForEach(t => t.Debug(length, colour));
        }

        public static void Debug(this IEnumerable<Vector3> XYplaneOrigins, double length = 0.3, Material colour = null)
        {
            XYplaneOrigins.Select(o => new Transform(o)).ToList().ForEach(t => t.Debug(length, colour));
        }

        /// <summary>
        /// Draws X, Y and Z axis lines in red, green and blue, plus a square in the given material
        /// whose sides are two thirds of length, since CreateRectangle takes half widths; length
        /// 0.5 gives sides of about 0.333.
        /// </summary>
        public static void Debug(this Transform plane, double length = 0.5, Material colour = null)
        {
            Line xLine = new Line(plane.Origin, plane.XAxis, length);
            Line yLine = new Line(plane.Origin, plane.YAxis, length);
            Line zLine = new Line(plane.Origin, plane.ZAxis, length);

            ((BoundedCurve)HyparExtensions.CreateRectangle(plane, length / 3, length / 3)).Debug(colour);

            xLine.Debug(DebugMaterials.Red);
            yLine.Debug(DebugMaterials.Green);
            zLine.Debug(DebugMaterials.Blue);
        }

        public static void Debug(this Elements.Geometry.Mesh hyparMesh, Material material = null)
        {
            // With no material given, meshes use the shared gray material.
            if (material == null)
            {
                material = DebugMaterials.Gray;
            }
            _hyparModel.AddElement(new MeshElement(hyparMesh, null, material));
        }

        public static void Debug(this IEnumerable<Elements.Geometry.Mesh> meshes)
        {
            meshes.ToList().ForEach(m => m.Debug());
        }

        public static void Debug(this IEnumerable<Elements.Element> elements)
        {
            _hyparModel.AddElements(elements);
        }

        public static void Debug(this IEnumerable<Profile> profiles)
        {
            profiles.ToList().ForEach(p => p.Debug());
        }

        public static void Debug(this Profile profile)
        {
            profile.Perimeter.Debug();
            profile.Voids.Debug();
        }

        /// <summary>
        /// Colours each point by its value on a straight blend between the red and blue materials'
        /// colours and draws it as a hexagon marker.
        /// </summary>
        public static void DebugPointField(this List<(Vector3 location, double value)> field, double radius = 0.15)
        {
            // Returning here also keeps Max and Min from running on an empty list, which would
            // throw.
            if (!field.Any())
                return;

            var vals = field.Select(x => x.value).ToList();

            var color1 = DebugMaterials.Red;
            var color2 = DebugMaterials.Blue;
            var redDomain = new Domain1d(color1.Color.Red, color2.Color.Red);
            var greenDomain = new Domain1d(color1.Color.Green, color2.Color.Green);
            var blueDomain = new Domain1d(color1.Color.Blue, color2.Color.Blue);

            // Built from largest to smallest value, so the largest maps to parameter 0 and takes
            // red's colour and the smallest maps to 1 and takes blue's.
            var parameterDomain = new Domain1d(vals.Max(), vals.Min());

            foreach (var p in field)
            {
                var r = RemapToOtherDomain(parameterDomain, redDomain, p.value);
                var g = RemapToOtherDomain(parameterDomain, greenDomain, p.value);
                var b = RemapToOtherDomain(parameterDomain, blueDomain, p.value);

                var m = new Material("", new Color(r, g, b, 1));
                p.location.Debug(radius, m);
            }
        }

        /// <summary>
        /// Maps linearly through the parameter: with domain1 from 0 to 10 and domain2 from 1 to 0,
        /// the number 4 gives parameter 0.4 and then 0.6.
        /// </summary>
        static double RemapToOtherDomain(this Domain1d domain1, Domain1d domain2, double numberOnDom1)
        {
            return domain2.GetNumberAt(domain1.GetParameterAt(numberOnDom1));
        }

        static double GetParameterAt(this Domain1d domain, double position)
        {
            // Gives 0 at Min and 1 at Min + Length. For example, with Min 2 and Length 4, a
            // position of 3 gives 0.25. A domain of no length, as when every value is equal, gives 0.
            return domain.Length == 0 ? 0 : (position - domain.Min) / domain.Length;
        }

        static double GetNumberAt(this Domain1d domain, double parameter)
        {
            // Inverse of GetParameterAt: for Min 1 and Length -1, parameter 0.25 gives 0.75.
            return domain.Length * parameter + domain.Min;
        }
    }
}
