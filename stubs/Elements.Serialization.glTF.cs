// Stand-in for Hypar Elements' glTF export (namespace Elements.Serialization.glTF), which NuGet does not serve
// here. A plain stand-in for a renderer: it writes each element's points and edges, and no surfaces for masses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Elements.Geometry;
using SharpGLTF.Schema2;

namespace Elements.Serialization.glTF
{
    public static class GltfExtensions
    {
        /// <summary>
        /// Writes the model as a binary glTF at path. The model's Transform goes on the root node, and each
        /// element hangs under it with its own transform and its material as the base colour.
        /// </summary>
        public static void ToGlTF(this Model model, string path)
        {
            var gltf = ModelRoot.CreateModel();
            var root = gltf.UseScene(0).CreateNode("Model");
            root.LocalMatrix = ToMatrix(model.Transform);
            foreach (var element in model.Elements)
            {
                var node = root.CreateNode(element.Name ?? element.GetType().Name);
                if (element is GeometricElement geometric)
                {
                    node.LocalMatrix = ToMatrix(geometric.Transform);
                }
                switch (element)
                {
                    case ModelCurve c:
                        var vertices = c.Curve is Line l ? new List<Vector3> { l.Start, l.End } : ((Polyline)c.Curve).Vertices.ToList();
                        var strip = Enumerable.Range(0, vertices.Count).ToList();
                        if (c.Curve is Polygon)
                        {
                            strip.Add(0);
                        }
                        AddPrimitive(gltf, node, c.Material, PrimitiveType.LINE_STRIP, vertices, strip);
                        break;
                    case ModelPoints p:
                        AddPrimitive(gltf, node, p.Material, PrimitiveType.POINTS, p.Locations, Enumerable.Range(0, p.Locations.Count));
                        break;
                    case MeshElement m:
                        AddPrimitive(gltf, node, m.Material, PrimitiveType.TRIANGLES, m.Mesh.Vertices.Select(v => v.Position).ToList(),
                            m.Mesh.Triangles.SelectMany(t => t.Vertices).Select(v => m.Mesh.Vertices.IndexOf(v)));
                        break;
                    case Mass mass:
                        AddMassEdges(gltf, node, mass);
                        break;
                    // Each string becomes only an empty node named by it at its location, and
                    // facing, line direction, colour and scale go unused, whereas Elements draws
                    // model text as visible geometry.
                    case ModelText t:
                        foreach (var text in t.Texts)
                        {
                            node.CreateNode(text.Text).LocalMatrix = ToMatrix(new Transform(text.Location));
                        }
                        break;
                }
            }
            gltf.SaveGLB(path);
        }

        /// <summary>
        /// The edges of each loop of the profile at the bottom and at Height, and the vertical edges between them.
        /// </summary>
        static void AddMassEdges(ModelRoot gltf, Node node, Mass mass)
        {
            var vertices = new List<Vector3>();
            var indices = new List<int>();
            foreach (var loop in mass.Profile.Voids.Prepend(mass.Profile.Perimeter))
            {
                int first = vertices.Count, count = loop.Vertices.Count;
                vertices.AddRange(loop.Vertices);
                vertices.AddRange(loop.Vertices.Select(v => v + new Vector3(0, 0, mass.Height)));
                for (int i = 0; i < count; i++)
                {
                    int next = (i + 1) % count;
                    indices.AddRange(new[] { first + i, first + next, first + count + i, first + count + next, first + i, first + count + i });
                }
            }
            AddPrimitive(gltf, node, mass.Material, PrimitiveType.LINES, vertices, indices);
        }

        static void AddPrimitive(ModelRoot gltf, Node node, Material material, PrimitiveType type, IList<Vector3> vertices, IEnumerable<int> indices)
        {
            if (vertices.Count == 0)
            {
                return;
            }
            var positions = vertices.Select(v => new System.Numerics.Vector3((float)v.X, (float)v.Y, (float)v.Z)).ToArray();
            var positionAccessor = gltf.CreateAccessor();
            positionAccessor.SetVertexData(gltf.UseBufferView(MemoryMarshal.AsBytes(positions.AsSpan()).ToArray()), 0, positions.Length,
                SharpGLTF.Memory.AttributeFormat.Float3);

            var indexArray = indices.Select(i => (uint)i).ToArray();
            var indexAccessor = gltf.CreateAccessor();
            indexAccessor.SetIndexData(gltf.UseBufferView(MemoryMarshal.AsBytes(indexArray.AsSpan()).ToArray()), 0, indexArray.Length,
                IndexEncodingType.UNSIGNED_INT);

            var primitive = gltf.CreateMesh().CreatePrimitive();
            primitive.SetVertexAccessor("POSITION", positionAccessor);
            primitive.SetIndexAccessor(indexAccessor);
            primitive.DrawPrimitiveType = type;
            if (material != null)
            {
                var gltfMaterial = gltf.CreateMaterial(material.Name);
                gltfMaterial.InitializePBRMetallicRoughness();
                var color = material.Color;
                var baseColor = gltfMaterial.FindChannel("BaseColor").Value;
                baseColor.Color = new System.Numerics.Vector4((float)color.Red, (float)color.Green, (float)color.Blue, (float)color.Alpha);
                gltfMaterial.Alpha = color.Alpha < 1 ? AlphaMode.BLEND : AlphaMode.OPAQUE;
                primitive.Material = gltfMaterial;
            }
            node.Mesh = primitive.LogicalParent;
        }

        static System.Numerics.Matrix4x4 ToMatrix(Transform t)
        {
            return new System.Numerics.Matrix4x4(
                (float)t.XAxis.X, (float)t.XAxis.Y, (float)t.XAxis.Z, 0,
                (float)t.YAxis.X, (float)t.YAxis.Y, (float)t.YAxis.Z, 0,
                (float)t.ZAxis.X, (float)t.ZAxis.Y, (float)t.ZAxis.Z, 0,
                (float)t.Origin.X, (float)t.Origin.Y, (float)t.Origin.Z, 1);
        }
    }
}
