/*
 * Turns a parsed derivative manifest into a list of downloadable files, each paired with a
 * relative local file name. FindRelevantResources visits each derivative and calls
 * FindRelevantResourcesInDerivative. For svf outputs only, that method collects the property
 * database, five companion object files, model data and, through
 * FindRelevantResourcesInDerivativeGeometry, the graphics files. Local names come from
 * ExtractLocalPath, which removes the manifest URN prefix. The property database folder then
 * becomes a common path, which FindRelevantResources strips from every local name of that
 * derivative when all of them contain it.
 */
using Autodesk.CoordinationModelDB.Derivatives;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    public class DerivativeManifestsUtils
    {
        /// <summary>
        /// Recursively traverses Manifest object to look for all LMV-generated resources.
        /// </summary>
        /// <param name="manifest"></param>
        public static List<DerivativeResourceInfo> FindRelevantResources(Manifest manifest)
        {
            var results = new List<DerivativeResourceInfo>();
            // A manifest with no Derivatives yields an empty list.
            if (manifest.Derivatives != null)
            {
                // Get Project common URN from manifest.
                string strProjectBaseUrn = manifest.Urn;
                foreach (Derivative deriv in manifest.Derivatives)
                {
                    string strCommonPath = null;
                    var derResults = new List<DerivativeResourceInfo>();
                    FindRelevantResourcesInDerivative(deriv, strProjectBaseUrn, derResults, out strCommonPath);
                    // A derivative contributes nothing unless it produced at least one resource
                    // and a non-empty common path. Both conditions can only hold when it has a
                    // property database whose local path contains a '/'.
                    if (derResults.Any() && !string.IsNullOrEmpty(strCommonPath))
                    {
                        // If all relative resources paths start with strCommopPath, then strip it off, else keep it as it is.
                        bool ok = true;
                        var pathLength = strCommonPath.Length;
                        // Shortened copies go into a separate list so that the original names are
                        // still available if the check fails.
                        var localResults = new List<DerivativeResourceInfo>();
                        foreach (var derResult in derResults)
                        {
                            // IndexOf matches the common path anywhere in the name, not only at
                            // the start, and everything up to and including it is dropped. For
                            // example, common path "/out/1/" turns "/out/1/geo/a.svf" into
                            // "geo/a.svf" and "/out/1/objects_ids.json.gz" into
                            // "objects_ids.json.gz".
                            var index = derResult.LocalFileName.IndexOf(strCommonPath);
                            if (index > -1)
                            {
                                var newLocalPath = derResult.LocalFileName.Substring(index + pathLength); // strip the common prefix
                                localResults.Add(new DerivativeResourceInfo() { Urn = derResult.Urn, LocalFileName = newLocalPath });
                            }
                            else
                            {
                                ok = false;
                                break; // One is missing so we should use long paths instead of short ones.
                            }
                        }

                        if (ok) // All paths start with strCommonPath so we can strip it off.
                        {
                            results.AddRange(localResults);
                        }
                        else // At least one path does not start with strCommonPath. 
                        {
                            results.AddRange(derResults); // We should use long paths.
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// FindRelevantResourcesInDerivative
        /// 
        /// Recursively traverses the svf manifest to look for all LMV-generated resources
        /// </summary>
        /// <param name="der"></param>
        /// <param name="strProjectBaseUrn"></param>
        private static void FindRelevantResourcesInDerivative(Derivative der, string strProjectBaseUrn, List<DerivativeResourceInfo> results, out string strCommonPath)
        {
            // Stays null unless a property database is found. If several are present, the last one
            // processed sets it.
            strCommonPath = null;

            // Contains is case-sensitive and matches any output type that includes "svf". Other
            // outputs add nothing.
            if (der.OutputType.Contains("svf"))
            {
                if (der.Children != null)
                {
                    foreach (var item in der.Children)
                    {
                        // Children whose role matches none of the three cases below are ignored.
                        switch (((DerivativeItem)item).Role)
                        {
                            case DerivativeItem.DerivativeItemRole.kAutodesk_CloudPlatform_PropertyDatabase:
                                {
                                    // The role alone is not enough: the item must also be a
                                    // DerivativeResource, otherwise it is skipped.
                                    if (item is DerivativeResource propDb)
                                    {
                                        string strPropDBPath = ExtractLocalPath(propDb.Urn, strProjectBaseUrn);
                                        if (!string.IsNullOrEmpty(strPropDBPath))
                                        {
                                            // That should be the longest one.
                                            results.Add(new DerivativeResourceInfo() { Urn = propDb.Urn, LocalFileName = strPropDBPath });
                                            strCommonPath = GetFixedDataFilesPath(strPropDBPath);

                                            // The five object files are listed beside the property
                                            // database. Their URNs reuse the database URN up to
                                            // its last '/', and their local names reuse the
                                            // database folder. For example, a database URN ending
                                            // in "/out/1/props.db" gives companion URNs ending in
                                            // "/out/1/objects_attrs.json.gz" and so on.
                                            string strCommonPrefixUrn = GetFixedDataFilesPrefixUrn(propDb.Urn);
                                            results.Add(new DerivativeResourceInfo() { Urn = $"{strCommonPrefixUrn}objects_attrs.json.gz", LocalFileName = $"{strCommonPath}objects_attrs.json.gz" });
                                            results.Add(new DerivativeResourceInfo() { Urn = $"{strCommonPrefixUrn}objects_vals.json.gz", LocalFileName = $"{strCommonPath}objects_vals.json.gz" });
                                            results.Add(new DerivativeResourceInfo() { Urn = $"{strCommonPrefixUrn}objects_avs.json.gz", LocalFileName = $"{strCommonPath}objects_avs.json.gz" });
                                            results.Add(new DerivativeResourceInfo() { Urn = $"{strCommonPrefixUrn}objects_offs.json.gz", LocalFileName = $"{strCommonPath}objects_offs.json.gz" });
                                            results.Add(new DerivativeResourceInfo() { Urn = $"{strCommonPrefixUrn}objects_ids.json.gz", LocalFileName = $"{strCommonPath}objects_ids.json.gz" });
                                        }
                                    }
                                    break;
                                }

                            case DerivativeItem.DerivativeItemRole.kAutodesk_AEC_ModelData:
                                {
                                    if (item is DerivativeResource modelData)
                                    {
                                        string strModelDataPath = ExtractLocalPath(modelData.Urn, strProjectBaseUrn);
                                        if (!string.IsNullOrEmpty(strModelDataPath))
                                        {
                                            results.Add(new DerivativeResourceInfo() { Urn = modelData.Urn, LocalFileName = strModelDataPath });
                                        }
                                    }
                                    break;
                                }

                            case DerivativeItem.DerivativeItemRole.k3d:
                                {
                                    // Geometry children are searched one level further down for
                                    // graphics entries.
                                    if (item is DerivativeGeometry geom)
                                    {
                                        FindRelevantResourcesInDerivativeGeometry(geom, strProjectBaseUrn, results);
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes everything up to and including the first occurrence of the manifest URN. For
        /// example, base "urn:abc" and URN "urn:abc/out/0.svf" give "/out/0.svf". A null URN gives
        /// null, which callers treat as nothing to add.
        /// </summary>
        private static string ExtractLocalPath(string urn, string strProjectBaseUrn)
        {
            string result = null;
            if (urn != null)
            {
                var prefixLength = strProjectBaseUrn.Length;

                var newIndex = urn.IndexOf(strProjectBaseUrn);
                result = urn.Substring(newIndex + prefixLength); // strip the common prefix
            }
            return result;
        }

        /// <summary>
        /// Keeps the path up to and including its last '/'. For example, "/out/1/props.db" gives
        /// "/out/1/". With no '/' the result is empty, and FindRelevantResources then skips that
        /// derivative.
        /// </summary>
        private static string GetFixedDataFilesPath(string strPropDBPath)
        {
            string result = "";
            var index = strPropDBPath.LastIndexOf('/');
            if (index > -1)
            {
                result = strPropDBPath.Substring(0, index + 1);
            }

            return result;
        }

        /// <summary>
        /// Applies the same rule as GetFixedDataFilesPath to the full URN, so the companion file
        /// URNs share the database's folder.
        /// </summary>
        private static string GetFixedDataFilesPrefixUrn(string strPropDBPath)
        {
            string result = "";
            var index = strPropDBPath.LastIndexOf('/');
            if (index > -1)
            {
                result = strPropDBPath.Substring(0, index + 1);
            }

            return result;
        }

        /// <summary>
        /// Only direct children of the geometry node are checked. The role comparison ignores case,
        /// so "Graphics" also matches.
        /// </summary>
        private static void FindRelevantResourcesInDerivativeGeometry(DerivativeGeometry dg, string strProjectBaseUrn, List<DerivativeResourceInfo> results)
        {
            if (dg.Children != null)
            {
                foreach (var item in dg.Children)
                {
                    if (string.Compare(item.Role, "graphics", true) == 0) // Only look for geometry
                    {
                        string graphicsPath = ExtractLocalPath(item.Urn, strProjectBaseUrn);
                        if (!string.IsNullOrEmpty(graphicsPath))
                        {
                            results.Add(new DerivativeResourceInfo() { Urn = item.Urn, LocalFileName = graphicsPath });
                        }
                    }
                }
            }
        }
    }
}
