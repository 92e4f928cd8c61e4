/*
 * Exercises the debug drawing helpers through xUnit: each test draws geometry with a Debug
 * extension or helper, then checks what landed in DEBUGMODEL.HyparModel.Elements, namely which
 * element types, materials, coordinates and order. Calls that only return an element are told
 * apart from calls that add one by checking that the list stays empty. Shared helpers build square
 * profiles and check hexagon markers, and the constructor resets the static model. The last tests
 * cover saving and opening a binary glTF, corner order of shapes, the material table and the BHoM
 * conversions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArchSitePlan.DebugModel;
using Elements;
using Elements.Geometry;
using Elements.Geometry.Solids;
using Xunit;
using Bhom = BH.oM.Geometry;

/// <summary>
/// DEBUGMODEL is static, so every test runs in this one class, one at a time, from an empty model.
/// </summary>
public class DebugModelTests
{
    /// <summary>
    /// Read anew on each access, so after Reset it shows the new model's list, not the old one.
    /// </summary>
    static List<Element> Added => DEBUGMODEL.HyparModel.Elements;

    /// <summary>
    /// Both sizes are half-widths about the origin: the corner-order test shows that
    /// CreateRectangle's first corner is (+x, +y), so Square(3) starts at (3, 3).
    /// </summary>
    static Polygon Square(double half) => HyparExtensions.CreateRectangle(new Transform(), half, half);

    /// <summary>
    /// xUnit builds a fresh instance for each test, so this Reset runs before every one and no test
    /// sees another's elements.
    /// </summary>
    public DebugModelTests()
    {
        DEBUGMODEL.Reset();
    }

    /// <summary>
    /// Checks for a ModelCurve holding a six-vertex Polygon with every vertex at radius from
    /// center, to six decimal places, and that the element is in the model.
    /// </summary>
    static void AssertHexagon(Element element, Vector3 center, double radius)
    {
        var vertices = ((Polygon)((ModelCurve)element).Curve).Vertices;
        Assert.Equal(6, vertices.Count);
        Assert.All(vertices, v => Assert.Equal(radius, (v - center).Length(), 6));
        Assert.Contains(element, Added);
    }

    [Fact]
    public void ResetReplacesTheModelWithAnEmptyOne()
    {
        // Kept so the test can prove that Reset swaps in a new model object rather than clearing
        // the old one's list.
        var before = DEBUGMODEL.HyparModel;
        new Vector3(1, 1).Debug(DebugMaterials.Red);
        DEBUGMODEL.Reset();
        Assert.NotSame(before, DEBUGMODEL.HyparModel);
        Assert.Empty(Added);
    }

    [Fact]
    public void CurvesAreRaisedWrappedAddedAndReturned()
    {
        // The number after the material is a height: the curve comes back with its points at that
        // Z, so End.Z is 2 here and every polyline vertex has Z 3.
        var single = (ModelCurve)new Line(new Vector3(0, 0), new Vector3(1, 0)).Debug(DebugMaterials.Red, 2);
        var many = new BoundedCurve[] { new Polyline(new[] { new Vector3(0, 0), new Vector3(0, 1) }) }.Debug(DebugMaterials.Blue, 3);

        // Both calls add in call order, and the array overload returns the very elements it added,
        // since Element equality here is by reference.
        Assert.Equal(new Element[] { single, many[0] }, Added);
        Assert.Same(DebugMaterials.Red, single.Material);
        Assert.Equal(2, ((Line)single.Curve).End.Z);
        Assert.All(((Polyline)((ModelCurve)many[0]).Curve).Vertices, v => Assert.Equal(3, v.Z));
    }

    [Fact]
    public void PolygonsAndProfilesAddOneCurveEach()
    {
        Square(1).Debug(DebugMaterials.Green);
        // The profile call passes no material, so its curves keep a null one; the perimeter is
        // added before its void, hence first X of 3 and then 1.
        new[] { new Profile(Square(3), new List<Polygon> { Square(1) }) }.Debug();

        var curves = Added.Cast<ModelCurve>().ToList();
        Assert.Equal(3, curves.Count);
        Assert.Same(DebugMaterials.Green, curves[0].Material);
        Assert.Null(curves[1].Material);
        Assert.Equal(3, ((Polygon)curves[1].Curve).Vertices[0].X);
        Assert.Equal(1, ((Polygon)curves[2].Curve).Vertices[0].X);
    }

    [Fact]
    public void ExtrudesBecomePlacedRaisedMassesAndMassesAreCopied()
    {
        var profile = new Profile(Square(1));
        // A rotation of 90 turns the X axis to (0, 1, 0), so XAxis.Y is 1 up to rounding; the
        // raise of 2 adds to the placed Z of 1, giving origin (5, 0, 3).
        var placed = new Extrude(profile, 4) { LocalTransform = new Transform(new Vector3(5, 0, 1), 90) };
        var masses = new[] { new Extrude(profile, 4), placed }.Debug(DebugMaterials.Gold, 2).Cast<Mass>().ToList();

        Assert.Equal(2, masses[0].Transform.Origin.Z);
        Assert.Equal(new Vector3(5, 0, 3), masses[1].Transform.Origin);
        Assert.Equal(1, masses[1].Transform.XAxis.Y, 6);
        Assert.Equal(4, masses[1].Height);
        Assert.Same(profile, masses[1].Profile);
        Assert.Same(DebugMaterials.Gold, masses[1].Material);
        // Extrudes are only converted and returned; none reach the model.
        Assert.Empty(Added);

        // Debug on an existing Mass returns a copy with the same Id and the new material, while
        // the original keeps red.
        var original = new Mass(profile, 2, DebugMaterials.Red);
        var copy = (Mass)new[] { original }.Debug(DebugMaterials.Blue).Single();
        Assert.Equal(original.Id, copy.Id);
        Assert.Same(DebugMaterials.Blue, copy.Material);
        Assert.Same(DebugMaterials.Red, original.Material);
    }

    [Fact]
    public void PointsAreAddedAsDots()
    {
        new Vector3(1, 2, 3).Debug(DebugMaterials.Red);
        new List<Vector3> { new Vector3(0, 0), new Vector3(1, 0) }.Debug(DebugMaterials.Blue);
        new[] { new Vector3(2, 0) }.Debug(DebugMaterials.Green);

        var points = Added.Cast<ModelPoints>().ToList();
        // A single point, a list and an array each make one ModelPoints, holding 1, 2 and 1
        // locations.
        Assert.Equal(new[] { 1, 2, 1 }, points.Select(p => p.Locations.Count));
        Assert.Equal(new Vector3(1, 2, 3), points[0].Locations[0]);
        Assert.Same(DebugMaterials.Blue, points[1].Material);
    }

    [Fact]
    public void PointsAreAddedAsRaisedHexagons()
    {
        // A radius before the material turns points into hexagon outlines; the trailing 2 raises
        // the centre to Z 2. The two list points add two hexagons and the circle a fourth element,
        // so the last two checked sit at indices 2 and 3.
        var hexagon = new Vector3(1, 1).Debug(0.5, DebugMaterials.Red, 2);
        new List<Vector3> { new Vector3(5, 0), new Vector3(6, 0) }.Debug(0.2, DebugMaterials.Blue);
        new[] { new Circle(new Vector3(9, 9), 3) }.DebugAsPolygons();

        Assert.Equal(4, Added.Count);
        AssertHexagon(hexagon, new Vector3(1, 1, 2), 0.5);
        AssertHexagon(Added[2], new Vector3(6, 0), 0.2);
        AssertHexagon(Added[3], new Vector3(9, 9), 3);
    }

    [Fact]
    public void TextIsReturnedOrPlacedWithDefaults()
    {
        // With only a location, text gets facing ZAxis, line direction XAxis, no colour and PT60,
        // and neither this call nor the array call adds anything.
        var text = (ModelText)"a".Debug(new Vector3(1, 2));
        Assert.Equal((new Vector3(1, 2), Vector3.ZAxis, Vector3.XAxis, "a", (Color?)null), text.Texts.Single());
        Assert.Equal(FontSize.PT60, text.FontSize);
        Assert.Equal(2, new[] { "b", "c" }.Debug(new Vector3(0, 0)).Count);
        Assert.Empty(Added);

        // Points and strings pair by position into one added ModelText with the default scale of
        // 10.
        new List<Vector3> { new Vector3(0, 0), new Vector3(1, 0) }.Debug(new List<string> { "x", "y" }, new Color("Red"));
        var placed = (ModelText)Added.Single();
        Assert.Equal(new[] { "x", "y" }, placed.Texts.Select(t => t.Text));
        Assert.Equal(new Vector3(1, 0), placed.Texts[1].Location);
        Assert.Equal(10, placed.Scale);
    }

    [Fact]
    public void PlanesAddASquareAndColouredAxes()
    {
        // One transform gives a square followed by X, Y and Z axis lines in red, green and blue,
        // each 0.6 long, so the X line ends at (1.6, 1) and the Z line at (1, 1, 0.6); the point
        // array adds a second such set, eight curves in all.
        new Transform(new Vector3(1, 1)).Debug(0.6, DebugMaterials.Gold);
        new[] { new Vector3(0, 0) }.Debug(0.3, DebugMaterials.Gold);

        var curves = Added.Cast<ModelCurve>().ToList();
        Assert.Equal(8, curves.Count);
        Assert.Equal(new Vector3(1.2, 1.2), ((Polygon)curves[0].Curve).Vertices[0]);
        Assert.Equal(new[] { DebugMaterials.Gold, DebugMaterials.Red, DebugMaterials.Green, DebugMaterials.Blue }, curves.Take(4).Select(c => c.Material));
        Assert.Equal(new Vector3(1.6, 1), ((Line)curves[1].Curve).End);
        Assert.Equal(new Vector3(1, 1, 0.6), ((Line)curves[3].Curve).End);
    }

    [Fact]
    public void MeshesAreAddedGrayByDefault()
    {
        var mesh = new Mesh();
        mesh.AddTriangle(mesh.AddVertex(new Vector3(0, 0)), mesh.AddVertex(new Vector3(1, 0)), mesh.AddVertex(new Vector3(0, 1)));
        mesh.Debug(DebugMaterials.Red);
        // With no material a mesh is drawn gray, and the element holds the same mesh object, not a
        // copy.
        new[] { mesh }.Debug();

        var meshes = Added.Cast<MeshElement>().ToList();
        Assert.Same(mesh, meshes[1].Mesh);
        Assert.Equal(new[] { DebugMaterials.Red, DebugMaterials.Gray }, meshes.Select(m => m.Material));
    }

    [Fact]
    public void AnyElementsAreAdded()
    {
        // Elements of any kind are added as given, in order.
        var elements = new Element[] { new ModelPoints(new List<Vector3>()), new Mass(new Profile(Square(1))) };
        elements.Debug();
        Assert.Equal(elements, Added);
    }

    [Fact]
    public void PointFieldRunsFromRedAtTheLargestToBlueAtTheSmallest()
    {
        new List<(Vector3, double)>().DebugPointField();
        Assert.Empty(Added);

        // Values map from the largest, 10, as red to the smallest, 0, as blue; 2.5 lies a quarter
        // up that range, giving (0.25, 0, 0.75, 1). Each entry is drawn as a hexagon of radius
        // 0.3.
        new List<(Vector3, double)> { (new Vector3(0, 0), 10), (new Vector3(1, 0), 0), (new Vector3(2, 0), 2.5) }.DebugPointField(0.3);
        var colors = Added.Cast<ModelCurve>().Select(c => c.Material.Color).ToList();
        Assert.Equal(new Color(1, 0, 0, 1), colors[0]);
        Assert.Equal(new Color(0, 0, 1, 1), colors[1]);
        Assert.Equal(new Color(0.25, 0, 0.75, 1), colors[2]);
        AssertHexagon(Added[2], new Vector3(2, 0), 0.3);
    }

    [Fact]
    public void MovingTheModelMovesItsTransformInPlace()
    {
        // Debug on a number raises the model's transform in place: 1.5 then 2 gives Z 3.5 on the
        // same transform object.
        var transform = DEBUGMODEL.HyparModel.Transform;
        1.5.Debug();
        2.0.Debug();
        Assert.Same(transform, DEBUGMODEL.HyparModel.Transform);
        Assert.Equal(3.5, transform.Origin.Z);
    }

    [Fact]
    public void SaveWritesABinaryGltfWithTheExtensionAppended()
    {
        // One file covering a transparent material, a Mass and a ModelText.
        new Line(new Vector3(0, 0), new Vector3(1, 0)).Debug(DebugMaterials.PurpleTransparent);
        DEBUGMODEL.HyparModel.AddElement(new Mass(new Profile(Square(1))));
        DEBUGMODEL.HyparModel.AddElement("a".Debug(new Vector3(0, 0)));

        // The returned path gets .glb appended, and a binary glTF starts with the four ASCII bytes
        // glTF.
        var path = DEBUGMODEL.SaveAsGlb(Path.Combine(Path.GetTempPath(), "saved"));
        Assert.EndsWith("saved.glb", path);
        Assert.Equal("glTF", File.ReadAllText(path).Substring(0, 4));
    }

    [Fact]
    public void OpenReplacesTheModelSavesItAndStartsTheViewer()
    {
        new Vector3(1, 1).Debug(DebugMaterials.Red);
        // OpenAsGlb replaces the earlier red point with exactly these elements and writes
        // DEBUGMODEL.glb in the temp folder; deleting that file first makes the last check prove a
        // fresh write.
        var elements = new List<Element> { new ModelPoints(new List<Vector3> { new Vector3(0, 0) }), new ModelCurve(Square(1)) };
        var saved = Path.Combine(Path.GetTempPath(), "DEBUGMODEL.glb");
        File.Delete(saved);

        elements.OpenAsGlb();

        Assert.Equal(elements, Added);
        Assert.Equal("glTF", File.ReadAllText(saved).Substring(0, 4));
    }

    [Fact]
    public void ShapesHaveTheirCornersInOrder()
    {
        var centers = new List<Transform> { new Transform(new Vector3(1, 1)), new Transform() };
        // Corners run clockwise from (+x, +y): half sizes 2 and 1 about (1, 1) give (3, 2), (3,
        // 0), (-1, 0), (-1, 2).
        var rectangles = HyparExtensions.CreateRectangles(centers, 2, 1).ToList();
        Assert.Equal(new[] { new Vector3(3, 2), new Vector3(3, 0), new Vector3(-1, 0), new Vector3(-1, 2) }, rectangles[0].Vertices);
        Assert.Equal(new Vector3(2, 1), rectangles[1].Vertices[0]);

        var mesh = new Mesh();
        var triangle = mesh.AddTriangle(mesh.AddVertex(new Vector3(0, 0)), mesh.AddVertex(new Vector3(1, 0)), mesh.AddVertex(new Vector3(0, 1)));
        Assert.Equal(new[] { new Vector3(0, 0), new Vector3(1, 0), new Vector3(0, 1) }, triangle.ToPolygon().Vertices);
    }

    [Fact]
    public void OnlyPurpleTransparentIsTransparent()
    {
        // Every public field of DebugMaterials is read by reflection as a Material; all must have
        // specular and glossiness 0.1, and only PurpleTransparent may have alpha below 1.
        var materials = typeof(DebugMaterials).GetFields().Select(f => (Material)f.GetValue(null)).ToList();
        Assert.All(materials, m => Assert.Equal((0.1, 0.1), (m.SpecularFactor, m.GlossinessFactor)));
        Assert.Equal(new[] { DebugMaterials.PurpleTransparent }, materials.Where(m => m.Color.Alpha < 1));
    }

    [Fact]
    public void BhomCurvesAreConvertedRaisedAndAdded()
    {
        // A PolyCurve of a Line and a three-point Polyline flattens into two curves, both raised
        // to Z 2.
        var polyCurve = new Bhom.PolyCurve
        {
            Curves =
            {
                new Bhom.Line { Start = new Bhom.Point(), End = new Bhom.Point { X = 1 } },
                new Bhom.Polyline { ControlPoints = { new Bhom.Point(), new Bhom.Point { Y = 1 }, new Bhom.Point { Y = 2 } } }
            }
        };
        var drawn = polyCurve.Debug(DebugMaterials.Red, 2);

        Assert.Equal(drawn, Added);
        var curves = drawn.Cast<ModelCurve>().ToList();
        Assert.Equal(new Vector3(1, 0, 2), ((Line)curves[0].Curve).End);
        Assert.Equal(new Vector3(0, 2, 2), ((Polyline)curves[1].Curve).Vertices[2]);
        Assert.Same(DebugMaterials.Red, curves[1].Material);
        // Arc is a local ICurve with no conversion, so the call throws NotSupportedException.
        Assert.Throws<NotSupportedException>(() => new[] { (Bhom.ICurve)new Arc() }.Debug());
    }

    [Fact]
    public void BhomPointsBecomeHexagons()
    {
        // An empty BHoM point list returns an empty result and adds nothing.
        Assert.Empty(new List<Bhom.Point>().Debug());
        Assert.Empty(Added);

        var hexagon = new Bhom.Point { X = 1, Y = 2 }.Debug(0.4, DebugMaterials.Blue, 1);
        AssertHexagon(hexagon, new Vector3(1, 2, 1), 0.4);
    }

    /// <summary>
    /// A bare curve type used only to reach the unsupported-curve case.
    /// </summary>
    class Arc : Bhom.ICurve
    {
    }
}
