// Stand-in for Hypar Elements' model and elements (namespace Elements), which NuGet does not serve here:
// only the members that the library and the other stand-ins call.
using System;
using System.Collections.Generic;
using Elements.Geometry;

namespace Elements
{
    public class Material
    {
        public string Name { get; set; }
        public Color Color { get; set; }
        public double SpecularFactor { get; set; }
        public double GlossinessFactor { get; set; }

        public Material(string name, Color color, double specularFactor = 0.1, double glossinessFactor = 0.1)
        {
            Name = name;
            Color = color;
            SpecularFactor = specularFactor;
            GlossinessFactor = glossinessFactor;
        }
    }

    public class Representation
    {
    }

    public enum FontSize
    {
        PT60
    }

    public class Element
    {
        public Guid Id { get; }
        public string Name { get; set; }

        public Element(Guid id = default, string name = null)
        {
            Id = id == default ? Guid.NewGuid() : id;
            Name = name;
        }
    }

    public class GeometricElement : Element
    {
        public Transform Transform { get; set; }
        public Material Material { get; set; }
        public Representation Representation { get; set; }
        public bool IsElementDefinition { get; set; }

        public GeometricElement(Transform transform = null, Material material = null, Representation representation = null,
            bool isElementDefinition = false, Guid id = default, string name = null) : base(id, name)
        {
            Transform = transform ?? new Transform();
            Material = material;
            Representation = representation;
            IsElementDefinition = isElementDefinition;
        }
    }

    /// <summary>
    /// A profile extruded up its transform's Z by Height.
    /// </summary>
    public class Mass : GeometricElement
    {
        public Profile Profile { get; }
        public double Height { get; }

        public Mass(Profile profile, double height = 1, Material material = null, Transform transform = null,
            Representation representation = null, bool isElementDefinition = false, Guid id = default, string name = null)
            : base(transform, material, representation, isElementDefinition, id, name)
        {
            Profile = profile;
            Height = height;
        }
    }

    public class ModelCurve : GeometricElement
    {
        public BoundedCurve Curve { get; }

        public ModelCurve(BoundedCurve curve, Material material = null) : base(material: material)
        {
            Curve = curve;
        }
    }

    public class ModelPoints : GeometricElement
    {
        public List<Vector3> Locations { get; }

        public ModelPoints(List<Vector3> locations, Material material = null) : base(material: material)
        {
            Locations = locations;
        }
    }

    public class MeshElement : GeometricElement
    {
        public Mesh Mesh { get; }

        public MeshElement(Mesh mesh, Transform transform, Material material) : base(transform, material)
        {
            Mesh = mesh;
        }
    }

    public class ModelText : Element
    {
        public IList<(Vector3 Location, Vector3 FacingDirection, Vector3 LineDirection, string Text, Color? Color)> Texts { get; }
        public FontSize FontSize { get; }
        public double Scale { get; }

        public ModelText(IList<(Vector3, Vector3, Vector3, string, Color?)> texts, FontSize fontSize, double scale = 10)
        {
            Texts = texts;
            FontSize = fontSize;
            Scale = scale;
        }
    }

    /// <summary>
    /// Its elements in the order they were added; one added twice is held twice.
    /// </summary>
    public class Model
    {
        public Transform Transform { get; set; } = new Transform();
        public List<Element> Elements { get; } = new List<Element>();

        /// <summary>
        /// In this stub gatherSubElements is ignored and the element is only appended, so adding it
        /// twice holds it twice; Elements' Model keys elements by Id and, by default, also adds the
        /// materials and other elements that an element refers to.
        /// </summary>
        public void AddElement(Element element, bool gatherSubElements = true)
        {
            Elements.Add(element);
        }

        public void AddElements(IEnumerable<Element> elements)
        {
            Elements.AddRange(elements);
        }

        public void AddElements(params Element[] elements)
        {
            Elements.AddRange(elements);
        }
    }
}
