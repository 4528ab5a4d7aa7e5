/*
 * Force provider add-in that copies every force path and force value of another registered add-in
 * into nested dictionaries keyed by path, element and force id, and then answers GetForce only
 * from that snapshot. FillPathsAndDataFrom must run first; until then GetForcePaths returns an
 * empty list and GetForce returns false. Later changes in the source are not seen until the cache
 * is filled again.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    public class CachedForcePropviderAddIn : IForceProviderAddIn
    {
        private string Name;
        private List<string> Paths = new List<string>();
        /// <summary>
        /// A force id is present only where the source's GetForce returned true, so a missing key
        /// means the source had no value.
        /// </summary>
        Dictionary<string, Dictionary<ElementId, Dictionary<ForceId, double>>> cachedValues;
        public CachedForcePropviderAddIn(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Returns false when the source add-in is not registered or any exception is thrown; only
        /// the elements in forObjects are cached.
        /// </summary>
        public bool FillPathsAndDataFrom(string strOtherAddIn, List<ElementId> forObjects, Document doc)
        {
            bool bRet = false;
            IForceProviderAddIn other = ForceProviderAddInManager.GetInstance().GetAddIn(strOtherAddIn);
            if (other == null)
                return bRet;

            try
            {
                Paths = other.GetForcePaths(doc);
                cachedValues = new Dictionary<string, Dictionary<ElementId, Dictionary<ForceId, double>>>();
                foreach (string path in Paths)
                {
                    Dictionary<ElementId, Dictionary<ForceId, double>> dictElementIds = new Dictionary<ElementId, Dictionary<ForceId, double>>();
                    foreach (ElementId id in forObjects)
                    {
                        Dictionary<ForceId, double> dictForceIds = new Dictionary<ForceId, double>();
                        foreach (ForceId forceId in Enum.GetValues(typeof(ForceId)))
                        {
                            double f = 0.0;
                            if (other.GetForce(path, doc, id, forceId, ref f))
                                dictForceIds.Add(forceId, f);
                        }
                        // A duplicate element id in forObjects, or a duplicate path, makes Add
                        // throw; the catch turns this into false, leaving the cache filled up to
                        // that point.
                        dictElementIds.Add(id, dictForceIds);
                    }
                    cachedValues.Add(path, dictElementIds);
                }

                bRet = true;
            }
            catch (Exception)
            {
                bRet = false;
            }

            return bRet;
        }
        public string GetName()
        {
            return Name;
        }
        public List<string> GetForcePaths(Document doc)
        {
            return Paths;
        }
        /// <summary>
        /// Paths are matched exactly; the Revit add-in's single path is the empty string.
        /// </summary>
        public bool GetForce(string dataPath, Document doc, ElementId elemId, ForceId forceId, ref double f)
        {
            if(cachedValues != null && cachedValues.ContainsKey(dataPath))
            {
                Dictionary<ElementId, Dictionary<ForceId, double>> elemsAndForceIds = cachedValues[dataPath];
                if(elemsAndForceIds.ContainsKey(elemId))
                {
                    Dictionary<ForceId, double> dictForceIds = elemsAndForceIds[elemId];
                    if(dictForceIds.ContainsKey(forceId))
                    {
                        f = dictForceIds[forceId];
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
