using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using WSMDotNetWrapper;

namespace AXMImporterWrapper
{
    /// <summary>
    /// The host document work of an import: levels, mass families and their instances, the edges
    /// rebuilt after the import and the temporary files.
    /// </summary>
    public static class RevitAPIUtils
    {
        /// <summary>
        /// Creates one line shape a layer for the edges of each group: once for the main history, once
        /// a placed instance for a group history. Edges of a group that have the default layer take the
        /// layer of the instance. Nothing is made when the import made no instance.
        /// </summary>
        public static void Create2DEdges(Document doc, ElementId importedInstanceId, EdgesGenerator edgesGenerator)
        {
            if (importedInstanceId == ElementId.InvalidElementId || edgesGenerator == null)
            {
                return;
            }

            foreach (EdgeGroup edgeGroup in edgesGenerator.GetEdgeGroups())
            {
                List<GeometryObject> edges = edgeGroup.GetEdgeGeometryList();
                List<string> edgeLayers = edgeGroup.GetEdgeLayerList();
                int placements = edgeGroup.IsMainHistory ? 1 : edgeGroup.InstanceTransformList.Count;
                for (int i = 0; i < placements; ++i)
                {
                    Transform trf = edgeGroup.IsMainHistory ? Transform.Identity : edgeGroup.InstanceTransformList[i];
                    Dictionary<string, List<GeometryObject>> layerEdges = new Dictionary<string, List<GeometryObject>>();
                    for (int j = 0; j < edges.Count; ++j)
                    {
                        string layerName = edgeLayers[j];
                        if (!edgeGroup.IsMainHistory && layerName == AXMImporterResources.DefaultLayerName)
                        {
                            layerName = edgeGroup.InstanceLayerList[i];
                        }
                        if (!layerEdges.ContainsKey(layerName))
                        {
                            layerEdges[layerName] = new List<GeometryObject>();
                        }
                        Line edge = (Line)edges[j];
                        layerEdges[layerName].Add(Line.CreateBound(trf.OfPoint(edge.GetEndPoint(0)), trf.OfPoint(edge.GetEndPoint(1))));
                    }
                    foreach (KeyValuePair<string, List<GeometryObject>> layer in layerEdges)
                    {
                        DirectShape shape = DirectShape.CreateElement(doc, new ElementId(BuiltInCategory.OST_Lines));
                        shape.Name = layer.Key;
                        shape.SetShape(layer.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the temporary folder of the files made from this file (the exchange files).
        /// </summary>
        public static void cleanTempFolder(string filePath)
        {
            string folder = ExternalFileUtils.GetFileBasedTempFolder(Path.GetFileNameWithoutExtension(filePath));
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException e)
            {
                ErrorUtils.log("Cannot remove the temporary folder " + folder + ": " + e.Message);
            }
        }

        /// <summary>
        /// Finds or creates a level of the same name for each level of the history, and records it in
        /// createdLevels. A level the modeller cannot read throws.
        /// </summary>
        public static void TranslateLevels(Document doc, ulong history, ArrayList levels, Dictionary<ulong, ElementId> createdLevels)
        {
            foreach (ulong levelId in levels)
            {
                string name;
                double elevation;
                if (!WSMAPI.APIGetLevelDataReadOnly(history, levelId, out name, out elevation))
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Cannot read level " + levelId + " in history: " + history);
                }
                Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().FirstOrDefault(l => l.Name == name);
                if (level == null)
                {
                    level = Level.Create(doc, elevation);
                    level.Name = name;
                }
                createdLevels[levelId] = level.Id;
            }
        }

        public static Document CreateFamilyDocument(Application app, Document targetDoc, string familyTemplatePath)
        {
            return app.NewFamilyDocument(familyTemplatePath);
        }

        public static ElementId CreateNewFamilyInstance(Document doc, FamilySymbol familySymbol)
        {
            return doc.Create.NewFamilyInstance(XYZ.Zero, familySymbol, StructuralType.NonStructural).Id;
        }

        /// <summary>
        /// Turns the instance by the transform's rotation in plan, then moves it to the transform's origin.
        /// </summary>
        public static void MoveFamilyInstance(FamilyInstance familyInstance, Transform transform)
        {
            Document doc = familyInstance.Document;
            double angle = Math.Atan2(transform.BasisX.Y, transform.BasisX.X);
            if (angle != 0.0)
            {
                ElementTransformUtils.RotateElement(doc, familyInstance.Id, Line.CreateBound(XYZ.Zero, XYZ.BasisZ), angle);
            }
            ElementTransformUtils.MoveElement(doc, familyInstance.Id, transform.Origin);
        }
    }
}
