using System;
using System.Collections.Generic;
using ArchSitePlan.DebugModel;
using Elements.Geometry;
using Elements.Geometry.Solids;

// Draws a few kinds of debug geometry into the shared model and saves it as a .glb.
new Line(new Vector3(0, 0), new Vector3(10, 0)).Debug(DebugMaterials.Red);
var square = HyparExtensions.CreateRectangle(new Transform(new Vector3(5, 5)), 2, 2);
square.Debug(DebugMaterials.Gold);
new List<Vector3> { new Vector3(0, 10), new Vector3(2, 10) }.Debug(0.3, DebugMaterials.Blue);
new Transform(new Vector3(-5, 0)).Debug(2.0);
DEBUGMODEL.HyparModel.AddElement(new Extrude(new Profile(square), 3).Debug(DebugMaterials.PurpleTransparent, 1));

var path = DEBUGMODEL.SaveAsGlb("example");
Console.WriteLine($"Wrote {path} with {DEBUGMODEL.HyparModel.Elements.Count} elements.");
