/*
 * Deformation results from the analysis package are loaded as node values, and nodes are stored by
 * element. DownloadDeformationSurfaces requests the Dx, Dy and Dz surface graphs for one case and
 * treats each consecutive three graphs as one element's components. It turns each point into an
 * SdxPhysicalValue and appends it to the caller's physical collection. Add files a node under its
 * Revit element id and then its own id in Project_Header.Node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.ResultsBuilder;
using ResultsExplorer.Avf;
using ResultsExplorer.Sdx;
using ResultsExplorer.Explorer;


namespace ResultsExplorer.Explorer
{
    #region ResultsExplorerClass

    /// <summary>
    /// Класс предназначен для доступа к результатам АВФ.
    /// </summary>
    public partial class ResultsExplorerClass : ResultsExplorer.Avf.AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        #region Wrapper
        /// <summary>
        /// Возвращает значения перемещений по осям глобальной системы координат для всех узлов AVF для заданной сборки
        /// </summary>
        /// <param name="idRevitCase">Ясно из названия</param>
        /// <returns>true - в случае успеха, false - в случае неуспеха (и при этом данные не считываются)</returns>
        protected virtual Boolean DownloadDeformationSurfaces(ResultsPackage package, ElementId idRevitCase, SdxPhysical physical)
        {
            bool res = false;
            List<SurfaceResultType> categories = new List<SurfaceResultType>();
            categories.Add(SurfaceResultType.Dx);
            categories.Add(SurfaceResultType.Dy);
            categories.Add(SurfaceResultType.Dz);

            ICollection<ElementId> elementIds = package.ElementIds;
            ICollection<ElementId> caseIds = new List<ElementId>() { idRevitCase };
            UnitsSystem units = UnitsSystem.International;
            // Graph values are requested in International units.
            SurfaceGraphParameters parameters = new SurfaceGraphParameters(units);
            IList<SurfaceGraph> graphs = package.GetSurfaceGraphs(
               elementIds,
               caseIds,
               categories,
               parameters
               );

            // A count that is not a multiple of three leaves physical untouched and returns false;
            // zero graphs passes this check and returns true with nothing added.
            if (graphs.Count % 3 == 0)
            {
                res = true;
                int i2 = 0;
                for (int i = 0; i < graphs.Count; i++)
                {
                    // Only the first index of each triple starts work, so 6 graphs are read as two
                    // triples, at i = 0 and i = 3.
                    if (i % 3 == 0)
                    {
                        SurfaceGraph graphDx = graphs[i];
                        SurfaceGraph graphDy = graphs[i + 1];
                        SurfaceGraph graphDz = graphs[i + 2];
                        // Node numbering restarts for each triple, giving ids 1, 2, 3 and so on
                        // within each element.
                        i2 = 0;
                        // The point count is taken from the Dx graph, and the same index j reads
                        // the Dy and Dz values.
                        for (int j = 0; j < graphs[i].Points.Count; j++)
                        {
                            i2++;
                            SdxPhysicalValue phValue = new SdxPhysicalValue();
                            // The scalar value is the Dz component, while ValueXYZ holds all three
                            // components.
                            phValue.Value = graphDz.Values[j];
                            phValue.ValueXYZ = new XYZ(graphDx.Values[j], graphDy.Values[j], graphDz.Values[j]);
                            phValue.IdNode = i2;
                            phValue.IdRevit = graphs[i].ElementId.IntegerValue;
                            // Each point coordinate is divided by SdxData.FeetToMeters before it
                            // is stored.
                            XYZ xyzOrig = new XYZ(
                               graphs[i].Points[j].X / SdxData.FeetToMeters,
                               graphs[i].Points[j].Y / SdxData.FeetToMeters,
                               graphs[i].Points[j].Z / SdxData.FeetToMeters);
                            phValue.Point = xyzOrig;
                            physical.Add(phValue);
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Добавляет узел АВФ в сборку 
        /// </summary>
        private void Add(SdxNode node)
        {
            // Null nodes and nodes that fail IsValid are dropped silently.
            if (node == null || !node.IsValid())
                return;
            if (!Project_Header.Node.ContainsKey(node.IdRevit))
            {
                Project_Header.Node.Add(node.IdRevit, new SortedList<int, SdxNode>());
            }
            // A node whose id is already stored replaces the earlier one, because SortedList.Add
            // throws on a duplicate key.
            if (Project_Header.Node[node.IdRevit].ContainsKey(node.Id))
            {
                Project_Header.Node[node.IdRevit].Remove(node.Id);
            }
            Project_Header.Node[node.IdRevit].Add(node.Id, node);
        }
        #endregion
    }
    #endregion
}
