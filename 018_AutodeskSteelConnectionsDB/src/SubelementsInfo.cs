using System;
using System.Collections.Generic;
using System.Linq;

using RTD = Autodesk.AdvanceSteel.ConstructionTypes;
using CADAccess=Autodesk.AdvanceSteel.CADAccess;

using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.SteelConnections.Engine;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Builds and manages the subelements structure that is used for selection
    /// The requirements regarding the structure for the selection of joints in Revit are:
    ///     - each pickable element should have an ID
    ///     - this ID should be deterministic
    ///     - other elements should be recovered from this ID if needed (connection defined by parts, children param modif...
    ///     - the ID itself is selected in Revit (Toggle behaviour because has subparts)
    ///     - the ID should be valid in any Revit transaction, until the document is reclosed and reopened
    /// 
    /// This informations is computed once. No reason to do it again because the previews are supposed to be symmetrical, in the sense that when
    /// the user would select a preview or its Revit counterpart, the ID recorded for the modification is the same.
    /// 
    /// The tree is easy: there are no more the 3 levels that are allowed in Revit.
    /// 
    /// It also manages the transaction as at some point implicit behaviour changes between them and we can't have changes in naming and productivity
    /// impacted until the naming does not completly follow UUID
    /// 
    /// </summary>
    class SubelementsInfo
    {
        internal class SubelementInfo
        {
            public Guid subId;
            public int rvtSubId = -1;
            public Guid directParentId;
        }

        //associations between current possible "pickable" The main that can be selected as such in Revit
        //If a main has subelements, only the subelements are pickable. 
        //given by the key in the couple of the value which
        //gives the id of the subelement (uuid) and the Revit subid. 
        Dictionary<Guid, IDictionary<Guid, SubelementInfo>> _main2Subelements = new Dictionary<Guid, IDictionary<Guid, SubelementInfo>>();
        //reverse association to the main element from the subid
        Dictionary<Guid, Guid> _subelement2Main = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Returns the mains elements to a list of element given potentially different levels, for example
        /// with current upgrade for subelements support
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        internal void GetMainElements(ISet<Guid> elements, out ISet<Guid> mainElements, out ISet<Guid> missingElements)
        {
            // Each input id ends up in exactly one of the two output sets. Several subelements of
            // one main give that main only once.
            mainElements = new HashSet<Guid>();
            missingElements = new HashSet<Guid>();
            foreach (Guid id in elements)
            {
                Guid mainId = GetMainElement(id);
                if (Guid.Empty != mainId)
                {
                    mainElements.Add(mainId);
                }
                else
                {
                    missingElements.Add(id);
                }
            }
        }

        /// <summary>
        /// Returns the main element associated °to the sub element
        /// May returns Guid.Empty if the element is not related to a subelement
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        internal Guid GetMainElement(Guid element)
        {
            Guid value = Guid.Empty;
            // A main is checked before a subelement, so an id that is a main always resolves to
            // itself.
            if (Guid.Empty != element)
            {
                if (_main2Subelements.ContainsKey(element))
                {
                    value = element;
                }
                else
                {
                    if (_subelement2Main.TryGetValue(element, out var main))
                    {
                        value = main;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the Revit subid, or minus one if not found
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        internal int GetRvtSubelementId(Guid element)
        {
            int result = -1;
            Guid mainElement = GetMainElement(element);
            IDictionary<Guid, SubelementInfo> subelements = null;
            // If the id is the main itself, no entry has a matching subId, so the result is -1.
            if (_main2Subelements.TryGetValue(mainElement, out subelements))
            {
                foreach (var info in subelements.Values)
                {
                    // The search goes through the values because the entries are keyed by subId.
                    // The last matching entry wins.
                    if (info.subId == element)
                    {
                        result = info.rvtSubId;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Changes the main element to one of its subelement.
        /// The subelements data are attached to the main element to keep a persistency accross opening/closing,
        /// but this is just to keep it accross sessions but the user is supposed to be able to change the free object
        /// in its driver (eg equallize choice, or creates a new driven object)
        /// The return value may be Guid.Empty if the subelement is not part of the subelement list nor a main element
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        internal Guid IntegrateElement(Revit.DB.Document doc, Guid element)
        {
            Guid mainElement = Guid.Empty;
            var attDocument = SteelModelManager.Instance.GetAttachments(doc);
            if (attDocument != null)
            {
                //We manage the transaction here because this attribute read takes a transaction on Fabrication database side
                using (new FabricationReadOnlyTransaction(doc))
                {
                    //look for the AS object representing the element
                    try
                    {
                        //Gets back to the owning left-most bottom driver element
                        var asobj = SteelModelManager.Instance.GetASObject(doc, element);
                        // Objects that are not user relevant give Guid.Empty, and the cache is
                        // left unchanged.
                        if(asobj != null && SteelDwgServices.IsUserRelevantObject(asobj))
                        {
                            var obj = asobj as RTD.ConstructionElement;
                            bool gotNext = true;
                            bool restarted = false;
                            // The outer loop runs a second time only when the driver chain ends on
                            // a connection object. In that case the walk starts again from the
                            // owner of the original feature.
                            while (gotNext)
                            {
                                while (null != obj)
                                {
                                    // Walks up through driving passive objects and feature owners
                                    // until an element with neither is reached. That element is
                                    // the main element.
                                    if (obj.HasDrivingPassiveConstructionObject)
                                    {
                                        obj = obj.DrivingPassiveConstructionObject;
                                    }
                                    else
                                    {
                                        //For this stuff to work
                                        var feat = obj as RTD.FeatureObject;
                                        // An element that has no driver and is not a feature is
                                        // the top of the chain.
                                        if (feat == null)
                                        {
                                            gotNext = false;
                                            break;
                                        }
                                        // If the owner is not a ConstructionElement, obj becomes
                                        // null and the walk stops with no main found.
                                        obj = feat.GetOwner() as RTD.ConstructionElement;
                                    }
                                }
                                gotNext = false;
                                // A connection object cannot be the main element. The main is the
                                // element that owns the feature the connection drives.
                                if (obj is RTD.ConnectionConstructionObject)
                                {
                                    var feat = asobj as RTD.FeatureObject;
                                    if (feat != null)
                                    {
                                        obj = feat.GetOwner() as RTD.ConstructionElement;
                                        gotNext = !restarted;
                                        restarted = true;
                                    }
                                    else
                                    {
                                        //This is absolutely not supposed to happen. A concon has no other mean to drive something 
                                        SCAssert.Assert(false, "What other that a feat can a concon drive?");
                                    }
                                }
                            }

                            if (null != obj)
                            {
                                //Worked well: just take the id
                                mainElement = obj.GetUniqueId();
                            }
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // A failure in the walk is only asserted. mainElement stays Guid.Empty and
                        // nothing is reset.
                        SCAssert.Assert(false, ex);
                    }
                }
                // Any existing mapping for the main is dropped and rebuilt from the model, so a
                // change of driver since the last build is taken into account.
                if (Guid.Empty != mainElement)
                {
                    //The element may have changed now because of the change of driver for example, so we remove all the associations again and again
                    Reset(mainElement);
                    // If the subelements cannot be built, Guid.Empty is returned so the caller
                    // sees no valid main.
                    if (!BuildSubelementsIds(doc, mainElement))
                    {
                        mainElement = Guid.Empty;
                    }
                }
            }
            return mainElement;
        }

        private bool BuildSubelementsIds(Revit.DB.Document doc, Guid mainElement)
        {
            IDictionary<Guid, SubelementInfo> dictionary = new Dictionary<Guid, SubelementInfo>();
            bool gotOne = false;
            // If a cached entry already exists, nothing is rebuilt and gotOne stays false.
            // IntegrateElement calls Reset first so that this branch is taken.
            if (Guid.Empty != mainElement && !_main2Subelements.TryGetValue(mainElement, out dictionary))
            {
                dictionary = new Dictionary<Guid, SubelementInfo>();
                var attDocument = SteelModelManager.Instance.GetAttachments(doc);
                if (attDocument != null)
                {
                    //We manage the transaction here because this attribute read takes a transaction on Fabrication database side
                    using (new FabricationReadOnlyTransaction(doc))
                    {
                        try
                        {
                            //Checks that the element is accessible, allows to catch here the problems related to the elements having been deleted for example
                            var fo = SteelModelManager.Instance.GetASObject(doc, mainElement);
                            // GetASObject on a deleted element gives an object that is not user
                            // relevant, so the element is reported as not built.
                            if (SteelDwgServices.IsUserRelevantObject(fo))
                            {
                                gotOne = true;
                                var asobj = fo as RTD.ConstructionElement;
                                // A main element must not be driven by a passive object, because
                                // such an element is itself a subelement.
                                if(asobj != null && asobj.HasDrivingPassiveConstructionObject)
                                {
                                    throw new ArgumentException("You should not ask for the subelements of a subelement");
                                }
                                // The new main is already recorded as a subelement of another
                                // main. This is allowed only when that old main no longer exists
                                // in the model, and then all of its mappings are removed first.
                                if (_subelement2Main.TryGetValue(mainElement,out var oldmain))
                                {
                                    //if it happens something is wrong
                                    var obj = SteelModelManager.Instance.GetASObject(doc, oldmain);
                                    if (obj != null)
                                    {
                                        throw new ArgumentException("You should not ask for the subelements of a subelement");
                                    }
                                    else
                                    {
                                        //remove previous main contributions and go on
                                        if(_main2Subelements.TryGetValue(oldmain, out var olddico))
                                        {
                                            foreach(var old in olddico)
                                            {
                                                _subelement2Main.Remove(old.Key);
                                            }
                                            _main2Subelements.Remove(oldmain);
                                        }
                                        else
                                        {
                                            SCAssert.Assert(false, "Inconsistent subelements info");
                                        }
                                    }
                                }
                                GetDrivens(fo, ref dictionary);
                            }
                        }
                        catch (Exception ex)
                        {
                            SCAssert.Assert(false, ex);
                        }
                    }
                }
                // The result is cached even when GetDrivens adds nothing, so an element without
                // subelements is still known as a main.
                if(gotOne)
                {
                    Update(mainElement, dictionary);
                }
            }
            return gotOne;
        }

        /// <summary>
        /// Returns the list of subelements associated to a main element
        /// </summary>
        /// <param name="mainElement"></param>
        /// <returns></returns>
        internal IDictionary<Guid, SubelementInfo> GetSubelementsIds(Revit.DB.Document doc, Guid mainElement)
        {
            IDictionary<Guid, SubelementInfo> result = null;
            if (Guid.Empty != mainElement)
            {
                _main2Subelements.TryGetValue(mainElement, out result);
            }
            if(null == result)
            {
                // A subelement id never gets its own subelements. An empty dictionary is returned
                // for it.
                if(_subelement2Main.ContainsKey(mainElement))
                {
                    SCAssert.Assert(false, "Should not ask for a subelement of a subelement");
                }
                else
                {
                    var attDocument = SteelModelManager.Instance.GetAttachments(doc);
                    if (attDocument != null)
                    {
                        //We manage the transaction here because this attribute read takes a transaction on Fabrication database side
                        using (new FabricationReadOnlyTransaction(doc))
                        {

                            try
                            {
                                var obj = SteelModelManager.Instance.GetASObject(doc, mainElement);
                                if(obj != null)
                                {
                                    //Reading from the object. if the object do not have any, will issue an empty one
                                    //Note that as this structure is stored on user permanent data, it will be kept accross different sessions
                                    var subelements = AsyncRvtDataSerializer.LoadSubelementsData(obj);
                                    result = new Dictionary<Guid, SubelementInfo>();
                                    foreach (var one in subelements)
                                    {
                                        var info = new SubelementInfo()
                                        {
                                            subId = one.Key,
                                            rvtSubId = one.Value.rvtSubId,
                                            directParentId = one.Value.directParentId
                                        };
                                        result.Add(one.Key, info);
                                    }
                                    // Loaded data is stored as the main's entry. GetDrivens is not
                                    // called here, so the stored data is used as it is.
                                    Update(mainElement, result);
                                }
                                
                            }
                            catch (Exception ex)
                            {
                                SCAssert.Assert(false, ex);
                            }
                        }
                    }
                }
            }
            // Callers never receive null. An unknown or unreadable element gives an empty
            // dictionary, and that empty dictionary is not cached.
            if(null == result)
            {
                result = new Dictionary<Guid, SubelementInfo>();
            }
            return result;
        }

        /// <summary>
        /// Generates the drivens elements that are considered as final one
        /// </summary>
        /// <param name="fo"></param>
        /// <param name="drivens"></param>
        private void GetDrivens(CADAccess.FilerObject fo, ref IDictionary<Guid, SubelementInfo> drivens)
        {
            if (fo == null)
            {
                return;
            }

            Guid currentId = fo.GetUniqueId();

            // Passive objects list their drivens directly, and they are visited recursively. Each
            // entry records the object that drives it directly.
            if (fo is RTD.PassiveConstructionObject)
            {
                var pco = fo as RTD.PassiveConstructionObject;
                if(null != pco)
                {
                    var objIds = pco.Drivens;
                    foreach(var id in objIds)
                    {
                        var obj = CADAccess.DatabaseManager.Open(id);
                        if(null != obj && SteelDwgServices.GetFilterForRvtUserRelevantObjects().Filter(obj.Type()) != CADAccess.FilerObject.eObjectType.kNullObj)
                        {
                            var subId = obj.GetUniqueId();
                            if(Guid.Empty != subId)
                            {
                                //That should never happen, but as a duplicated entry in a dictionary throws an exception it's better
                                //to know if there are problems
                                if (drivens.TryGetValue(subId, out var already))
                                {
                                    SCAssert.Assert(already.directParentId == currentId, "Inconsistent duplicated subelement");
                                }
                                drivens[subId] = new SubelementInfo() { subId = subId, directParentId = currentId };
                            }
                            else
                            {
                                SCAssert.Assert(false, "Unexpected element returned in driven");
                            }
                            //Connection objects do not yet appear as drivens of their driven until Rebuild is done
                            //That's fine because all concons are MAIN objects and they have no subobjects.
                            //Just prevent visiting these to avoid the exception
                            if(!(obj is RTD.UserAutoConstructionObject) || !(pco is RTD.UserAutoConstructionObject))
                            {
                                GetDrivens(obj, ref drivens);
                            }
                        }
                    }
                }
            }
            else if(fo is RTD.AtomicElement)
            {
                var ae = fo as RTD.AtomicElement;
                if(null != ae)
                {
                    //Containers drive features rather than passive connections directly
                    var feats = ae.GetFeatures(false);
                    foreach(var f in feats)
                    {
                        var feat = CADAccess.DatabaseManager.Open(f) as RTD.FeatureObject;
                        if(null != feat)//owner of the feats are passive construction
                        {
                            var owner = feat.DrivingPassiveConstructionObject as RTD.AutoConstructionObject;
                            //Parametric elements are not subelements for Revit, except cut features
                            //which are linked one by one.
                            //But cope with the cut objects
                            if(owner == null)
                            {
                                //That should never happen, but as a duplicated entry in a dictionary throws an exception it's better
                                //to know if there are problems
                                Guid subId = feat.GetUniqueId();
                                if (Guid.Empty != subId)
                                {
                                    if (drivens.TryGetValue(subId, out var already))
                                    {
                                        SCAssert.Assert(already.directParentId == currentId, "Inconsistent duplicated subelement");
                                    }
                                    drivens[subId] = new SubelementInfo() { subId = subId, directParentId = currentId };
                                }
                                else
                                {
                                    SCAssert.Assert(false, "Unexpected element returned in driven");
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Update(Guid mainElement, IDictionary<Guid,SubelementInfo> subelements)
        {
            if(Guid.Empty != mainElement)
            {
                // The given dictionary instance is kept by reference, so later changes to it, such
                // as the numbering done in BuildSubelementsIds, show up in the cache.
                _main2Subelements[mainElement] = subelements;
                foreach(var old in subelements)
                {
                    // A subelement must not also be a main. Breaking this rule would make
                    // GetMainElement resolve the id to itself.
                    if(_main2Subelements.ContainsKey(old.Key))
                    {
                        SCAssert.Assert(false, "Subelements of current element are recorded as main elements as well");
                    }
                    _subelement2Main[old.Key] = mainElement;
                }
            }
        }
        internal void Reset(Guid element)
        {
            IDictionary<Guid, SubelementInfo> mains = null;
            // Both a main id and a subelement id can be given. In either case the whole entry for
            // the main is removed, along with the reverse links for all of its subelements.
            if(_main2Subelements.TryGetValue(element, out mains))
            {
                _main2Subelements.Remove(element);
            }
            else
            {
                if(_subelement2Main.TryGetValue(element, out var mel))
                {
                    _subelement2Main.Remove(element);
                    if(_main2Subelements.TryGetValue(mel, out mains))
                    {
                        _main2Subelements.Remove(mel);
                    }
                }
            }

            //removing any subelements mapping
            if (mains != null)
            {
                foreach (var one in mains.Keys)
                {
                    _subelement2Main.Remove(one);
                }
            }
        }
        internal void Reset(IEnumerable<Guid> elements)
        {
            foreach(var id in elements)
            {
                Reset(id);
            }
        }

        internal void ResetAll()
        {
            _main2Subelements.Clear();
            _subelement2Main.Clear();
        }

        internal void Rebuild(Revit.DB.Document doc,HashSet<Guid> idsToReview)
        {
            // Reset runs first so that IntegrateElement rebuilds from the current model and not
            // from stale cached entries.
            Reset(idsToReview);
            var attDocument = SteelModelManager.Instance.GetAttachments(doc);
            if (attDocument != null)
            {
                var revitLink = attDocument.RevitLink;
                if (revitLink != null)
                {
                    foreach (var one in idsToReview)
                    {
                        IntegrateElement(doc, one);
                    }
                    // Only the given ids that turned out to be mains get Revit sub ids here. Ids
                    // that resolved to another main are not renumbered in this pass.
                    var idIt = idsToReview.Intersect(_main2Subelements.Keys);
                    foreach (var main in idIt)
                    {
                        //We manage the transaction here because this attribute read takes a transaction on Fabrication database side
                        using (new FabricationReadOnlyTransaction(doc))
                        {

                            try
                            {
                                var obj = SteelModelManager.Instance.GetASObject(doc, main);
                                if (obj != null)
                                {
                                    //Reading from the object. if the object do not have any, will issue an empty one
                                    //Note that as this structure is stored on user permanent data, it will be kept accross different sessions
                                    var subelements = AsyncRvtDataSerializer.LoadSubelementsData(obj);
                                    //The reaound trip with a dico is due to the delayed creation of the subelements: we create the overallall dico first
                                    //and then we set the index, so the Revit ids, because it delays yet another time the creation of the Revit counterparts
                                    //and so we don't need to check if already exists in the dico.
                                    BuildSubelementsIds(main, subelements);
                                }

                            }
                            catch (Exception ex)
                            {
                                SCAssert.Assert(false, ex);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the dictionary of subelements for a given element, reusing the already generated ids to ensure point of contact are preserved.
        /// Parameters for example are recorded against these ids
        /// </summary>
        /// <param name="main"></param>
        /// <returns></returns>
        internal IDictionary<Guid, SubelementInfo> BuildSubelementsIds(Guid main, IDictionary<Guid, SubelementInfo> oldDictionary)
        {
            // Ids already recorded in oldDictionary are reused, and new ones start after the
            // highest one. For example, if the old values are 1, 2 and 5, two new subelements get
            // 6 and 7, so ids once handed out are not renumbered.
            IDictionary<Guid, SubelementInfo> newDico = new Dictionary<Guid, SubelementInfo>();
            int index = 0;
            if (null != oldDictionary)
            {
                foreach (var old in oldDictionary.Values)
                {
                    // Stored rvtSubId values start at -1, so an old dictionary that holds only
                    // unset entries leaves index at 0 and the first new id is 1.
                    if (index < old.rvtSubId)
                    {
                        index = old.rvtSubId;
                    }
                }
            }
            IDictionary<Guid, SubelementInfo> subelements = null;
            if (_main2Subelements.TryGetValue(main, out subelements))
            {
                foreach (var old in subelements.Values)
                {
                    SubelementInfo previousInfo = null;
                    // Without an old dictionary, every subelement is numbered in the enumeration
                    // order of the cached dictionary, starting at 1.
                    if(null == oldDictionary)
                    {
                        old.rvtSubId = ++index;
                    }
                    else
                    {
                        Guid subKey = old.subId;
                        if (oldDictionary.TryGetValue(subKey, out previousInfo))
                        {
                            // The SubelementInfo instances in the cache are changed in place, so
                            // the dictionary kept in _main2Subelements gets the Revit sub ids as
                            // well as the returned one.
                            old.rvtSubId = previousInfo.rvtSubId;
                        }
                        else
                        {
                            old.rvtSubId = ++index;
                        }
                    }
                    newDico[old.subId] = old;
                }
            }
            else
            {
                // A main element has to be cached first by IntegrateElement or GetSubelementsIds,
                // otherwise the returned dictionary is empty.
                SCAssert.Assert(false, "Computing subelements info for unknown main element");
            }
            return newDico;
        }
    }
}
