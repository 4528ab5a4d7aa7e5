/*
 * Process-wide registry of force provider add-ins, created lazily by GetInstance. It finds add-ins
 * by the name each one reports and forwards path and force queries to the match. Lookups scan the
 * list in registration order and take the first add-in with an equal name, so a later add-in with
 * a duplicate name is never reached. Unknown names give null, an empty path list or false rather
 * than an exception.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Available forces
    /// </summary>
    public class ForceProviderAddInManager
    {
        static ForceProviderAddInManager _Instance;

        public static ForceProviderAddInManager GetInstance()
        {
            if (_Instance == null)
            { 
                _Instance = new ForceProviderAddInManager();
            }
            return _Instance;
        }
        /// <summary>
        /// Registers the add in
        /// </summary>
        /// <param name="addIn"></param>
        public void RegisterAddIn(IForceProviderAddIn addIn)
        {
            // No null or duplicate check is made; List.Remove in DeregisterAddIn removes only the
            // first occurrence of an add-in added twice.
            this.addIns.Add(addIn);
        }
       
        /// <summary>
        /// deregister the add in
        /// </summary>
        /// <param name="addIn"></param>
        public void DeregisterAddIn(IForceProviderAddIn addIn)
        {
            this.addIns.Remove(addIn);
        }

        /// <summary>
        /// Exposes the live list, so changes made through it change the registry itself.
        /// </summary>
        public List<IForceProviderAddIn> AddIns { get { return this.addIns; } }
        public void Clean()
        {
            this.addIns.Clear();
        }
        public IForceProviderAddIn GetAddIn(string addInName)
        {
            IForceProviderAddIn found = null;
            foreach(IForceProviderAddIn addIn in this.addIns)
            {
                // String equality here is ordinal and case-sensitive.
                if(addInName == addIn.GetName())
                {
                    found = addIn;
                    break;
                }
            }
            return found;
        }
        public List<string> GetAddInNames()
        {
            List<string> list = new List<string>();
            foreach (IForceProviderAddIn addIn in AddIns)
            {
                list.Add(addIn.GetName());
            }
            return list;
        }
        public List<string> GetForcePaths(string addInName, Document doc)
        {
            List<string> list = new List<string>();
            IForceProviderAddIn addIn = GetAddIn(addInName);
            if (addIn != null) list = addIn.GetForcePaths(doc);
            return list;
        }
        public bool GetForce(string addInName, string dataPath, Document doc, ElementId elemId, ForceId forceId, ref double f)
        {
            bool bRet = false;
            IForceProviderAddIn addIn = GetAddIn(addInName);
            if (addIn != null) bRet = addIn.GetForce(dataPath, doc, elemId, forceId, ref f);
            return bRet;
        }
        private List<IForceProviderAddIn> addIns = new List<IForceProviderAddIn>();
    }
}
