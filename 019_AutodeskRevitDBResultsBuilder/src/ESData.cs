/*
 * Holds per-key lists of doubles, two lists of integer lengths and two direction vectors. A new
 * instance starts with empty collections, X along the global X axis and Z as a zero vector.
 */
using System.Collections.Generic;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace Autodesk.Revit.DB.ResultsBuilder
{
   class ESData
   {
      public Dictionary<int, List<double>> data;
      public List<int> loadsLengths;
      public List<int> reacsLengths;
      public XYZ directionX;
      public XYZ directionZ;

      public ESData()
      {
         data = new Dictionary<int, List<double>>();
         directionX = XYZ.BasisX;
         directionZ = XYZ.Zero;
         loadsLengths = new List<int>();
         reacsLengths = new List<int>();
      }
   }
}
