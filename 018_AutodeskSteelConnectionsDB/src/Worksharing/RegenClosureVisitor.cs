/*
 * Works out which other model objects must be regenerated when one steel object is visited with a
 * given regeneration reason, and records them for later processing. Each visit method walks a
 * ladder of reason tiers from strongest to weakest: erase, hard change, feature change or notify,
 * then support. At each tier it first returns if the visited object's _regenInfo._reason already
 * carries that tier's bit. Otherwise it handles the tier if the incoming reason carries it,
 * collecting related Guids through the Get* helpers, passing each to AddNewlyChangedItem with a
 * reason of its own, and ORing tier bits into _regenInfo._reason so that a later, weaker visit of
 * the same object stops early. The caller's _newItems2Process dictionary and the children of
 * _regenInfo are the shared output, and support items are gathered only when a support set was
 * supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.SteelConnectionsDB.Worksharing
{
    /// <summary>
    /// Visitor that holds one incoming reason and one RegenInfo for the object being visited. It is
    /// meant to be handed a single object, so each visit method reads and updates the same
    /// _regenInfo._reason bits.
    /// </summary>
    class RegenClosureVisitor : VisitorBase
    {
        /// <summary>
        /// Source of the RevitLink member, which GetUids uses to map AS handles to Guids and
        /// HelperMethods.GetConnectedObjects uses to find objects touched by bolts and welds.
        /// </summary>
        SteelAttDocument _att;
        /// <summary>
        /// Reason the visited object is being regenerated for. It is a bit-flag value, so several
        /// tiers can be set at once, and each visit method handles only the strongest tier it finds
        /// in it.
        /// </summary>
        RegenInfo.eRegenReason _regenReason;
        /// <summary>
        /// Accumulated state of the visited object. Its _reason bits record which tiers have
        /// already been propagated and act as early-exit guards, and AddChild receives every Guid
        /// queued from this object.
        /// </summary>
        RegenInfo _regenInfo;
        /// <summary>
        /// Output map from Guid to reason, owned by the caller and mutated in place because the
        /// constructor stores the reference. When one Guid is reached more than once, its reasons
        /// are ORed together rather than overwritten.
        /// </summary>
        Dictionary<Guid, RegenInfo.eRegenReason> _newItems2Process;
        /// <summary>
        /// Only tested for null by ShouldBuildSupport; the support entries themselves go into
        /// _newItems2Process with the kSupport flag.
        /// </summary>
        HashSet<Guid> _supportItems;

        /// <summary>
        /// When false, the branches skip collecting support Guids, but they still OR kSupport into
        /// _regenInfo._reason, so the object counts as support-processed either way.
        /// </summary>
        bool ShouldBuildSupport
        {
            get
            {
                //NOTE: we support items only if specifically requested
                return _supportItems != null;
            }
        }

        /// <summary>
        /// Stores the caller's references as they are. Results show up directly in the passed
        /// dictionary and RegenInfo, so the caller must create those before visiting and read them
        /// afterwards.
        /// </summary>
        public RegenClosureVisitor(SteelAttDocument att,
                                   RegenInfo.eRegenReason rr, 
                                   RegenInfo regenInfo,
                                   Dictionary<Guid, RegenInfo.eRegenReason> newItems2Process,
                                   HashSet<Guid> supportItems)
        {
            _att = att;
            _regenReason = rr;
            _regenInfo = regenInfo;
            _newItems2Process = newItems2Process;
            _supportItems = supportItems;
        }

        /// <summary>
        /// For an auto-constructed joint, erase and hard change both erase the joint's driven
        /// objects and flag its drivers with a hard feature change. Notify and support only pull
        /// the driven objects, and for notify also the drivers, in as support.
        /// </summary>
        public override void visit_AutoConstructionObject(AutoConstructionObject obj)
        {
            // A null object trips the assertion and returns without touching any state, so nothing
            // is queued and no bits are set.
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            // Tier guard. For example, after a first visit with kErased the bits are kAll, so any
            // later visit returns here whatever its reason.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // Erasing the joint also removes the objects it produced, so those driven Guids are
            // queued as erased.
            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                var driven = GetAllDriven(obj);
                foreach (Guid uDriven in driven)
                {
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kErased);
                }

                // The members that drove this joint lose a feature they were carrying, so they are
                // queued as a hard feature change rather than erased.
                var allDrivers = GetAllDrivers(obj);
                foreach (Guid uDriver in allDrivers)
                {
                    AddNewlyChangedItem(uDriver, RegenInfo.eRegenReason.kHardFeatureChanged);
                }

                // Queues the joint that drives this object, or the bolt or weld pattern of a
                // connection object, as erased too.
                AddDriverJointAsErase(obj);

                // kAll sets every tier bit, so each guard above and below returns on any later
                // visit of this object.
                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;

            // NOTE: not sure we must support. However, if we do, for now we should take all the pieces
            if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
            {
                // Driven objects are queued as erased even on a hard change, because the joint
                // rebuilds them.
                var driven = GetAllDriven(obj);
                foreach (Guid uDriven in driven)
                {
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kErased);
                }

                var allDrivers = GetAllDrivers(obj);
                foreach (Guid uDriver in allDrivers)
                {
                    AddNewlyChangedItem(uDriver, RegenInfo.eRegenReason.kHardFeatureChanged);
                }

                // Unlike the erase branch, the driving joint here is only notified, because this
                // object still exists.
                AddDriverJointAsNotify(obj);

                // kErased is not set, so a later erase request still passes the first guard and
                // escalates. Any hard-change, notify or support request stops at a guard.
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kNotify) != 0)
                return;

            // For example, if this object was already visited with kSupport, the bits are
            // kSupport. A kNotify visit then passes the kNotify guard, runs this branch and adds
            // kNotify.
            if ((_regenReason & RegenInfo.eRegenReason.kNotify) != 0)
            {
                AddDriverJointAsNotify(obj);

                // Support pulls in both sides of the joint, driven and driving, with the kSupport
                // flag only, so they are loaded but not told to rebuild.
                if (ShouldBuildSupport)
                {
                    var driven = GetAllDriven(obj);
                    foreach (Guid uDriven in driven)
                    {
                        AddSupportItem(uDriven);
                    }

                    var drivers = GetAllDrivers(obj);
                    foreach (Guid uDriver in drivers)
                    {
                        AddSupportItem(uDriver);
                    }
                }

                // Sets kSupport too, so a later support-only visit returns at the kSupport guard
                // instead of redoing the work.
                _regenInfo._reason |= RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // At support level only the driven side is pulled in, not the drivers as in the notify
            // branch.
            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                var driven = GetAllDriven(obj);
                foreach (Guid uDriven in driven)
                {
                    AddSupportItem(uDriven);
                }

                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            // Reached when the incoming reason carries none of the tested bits. For this type that
            // includes kUnset, and a reason holding only kHardFeatureChanged or
            // kWeakFeatureChanged.
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// For an external connection element, the propagation targets are the joints it drives,
        /// plus its own driving joint or means through AddDriverJointAs.
        /// </summary>
        public override void visit_ExternalConElement(ExternalConElement obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                // The HashSet removes duplicate joint Guids before they are queued.
                var joints = new HashSet<Guid>();
                joints.UnionWith(GetDrivenJoints(obj, false));
                foreach (Guid uDriven in joints)
                {
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kErased);
                }

                AddDriverJointAsErase(obj);

                // kNotify and kWeakFeatureChanged are left out, but the kErased guard on the next
                // visit returns before any tier that would read them.
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
            {
                var joints = new HashSet<Guid>();
                joints.UnionWith(GetDrivenJoints(obj, false));
                foreach (Guid uDriven in joints)
                {
                    // Unlike AutoConstructionObject, a hard change here passes kHardChange on to
                    // the driven joints instead of erasing them.
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kHardChange);
                }

                AddDriverJointAsNotify(obj);

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kSupport;
                return;
            }

            // This type has a hard-feature-changed tier where other types have a notify tier. A
            // reason of kNotify alone therefore falls through to the support tier or the
            // assertion.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)
            {
                AddDriverJointAsNotify(obj);

                // At this tier the driven joints are only added as support, and only when a
                // support set was given.
                if (ShouldBuildSupport)
                {
                    var joints = new HashSet<Guid>();
                    joints.UnionWith(GetDrivenJoints(obj, false));
                    foreach (Guid uDriven in joints)
                    {
                        AddSupportItem(uDriven);
                    }
                }

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // At support level nothing related is queued; only the bit is recorded.
            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// For a single element such as a beam or plate, the targets are its features, the bolts,
        /// welds and joints it drives, and its driving joint. Each target gets a reason that
        /// matches how far the change reaches.
        /// </summary>
        public override void visit_AtomicElement(AtomicElement obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                // Features and driven joints belong to this element and go with it, so they are
                // queued as erased.
                var features = new HashSet<Guid>();
                features.UnionWith(GetFeatures(obj));
                features.UnionWith(GetDrivenJoints(obj, false));
                foreach (Guid uDriven in features)
                {
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kErased);
                }

                // Bolts and welds that connect this element to others survive the erase and must
                // be rebuilt, so they get kHardChange instead.
                var others = new HashSet<Guid>();
                others.UnionWith(GetDrivenBolts(obj));
                others.UnionWith(GetDrivenWelds(obj));
                foreach (Guid uDriven in others)
                {
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kHardChange);
                }

                AddDriverJointAsErase(obj);

                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
            {
                // Features, bolts and joints are all rebuilt on a hard change.
                var features = new HashSet<Guid>();
                features.UnionWith(GetFeatures(obj));
                features.UnionWith(GetDrivenBolts(obj));
                features.UnionWith(GetDrivenJoints(obj, false));
                foreach (Guid uDriven in features)
                {
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kHardChange);
                }

                AddDriverJointAsNotify(obj);

                // Welds are not forced to rebuild here; they are only added as support.
                if (ShouldBuildSupport)
                {
                    var welds = GetDrivenWelds(obj);
                    foreach (Guid uWeld in welds)
                    {
                        AddSupportItem(uWeld);
                    }
                }

                // Every bit except kErased is set, so only a later erase still gets through the
                // guards.
                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)
            {
                var hardChanges = new HashSet<Guid>();

                var features = new HashSet<Guid>();
                features.UnionWith(GetFeatures(obj));
                features.UnionWith(GetDrivenBolts(obj));

                // The true argument keeps only user joints whose UpdateWhenDriverFeatChanged is
                // set; only those are forced to rebuild when features change.
                var updatedJoints = GetDrivenJoints(obj, true);
                features.UnionWith(updatedJoints);

                foreach (Guid uFeature in features)
                {
                    AddNewlyChangedItem(uFeature, RegenInfo.eRegenReason.kHardChange);
                }

                AddDriverJointAsNotify(obj);

                if (ShouldBuildSupport)
                {
                    //NOTE: we are asking for not updated joints, the ones that dont care about features
                    var notUpdatedJoints = GetDrivenJoints(obj, false);
                    // Takes the joints that do not follow feature changes as support. For example,
                    // if the driven joints are {A, B, C} and only A follows feature changes, A was
                    // queued as kHardChange above and B and C are queued here as kSupport.
                    var newJoints = new HashSet<Guid>();
                    newJoints.UnionWith(notUpdatedJoints);
                    newJoints.ExceptWith(updatedJoints);
                    foreach (Guid uJoint in newJoints)
                    {
                        AddSupportItem(uJoint);
                    }

                    var welds = GetDrivenWelds(obj);
                    foreach (Guid uWeld in welds)
                    {
                        AddSupportItem(uWeld);
                    }
                }

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            // There is no return guard for the weak tier. The assertion only checks that the weak
            // bit has not already been recorded, and on a repeat visit the branch below still
            // runs.
            SCAssert.Assert((_regenInfo._reason & RegenInfo.eRegenReason.kWeakFeatureChanged) == 0, "We are wasting time here");
            // A weak feature change and a plain notify are handled the same way: only the driving
            // joint is notified, and the related objects are added as support at most.
            if (((_regenReason & RegenInfo.eRegenReason.kWeakFeatureChanged) != 0) || ((_regenReason & RegenInfo.eRegenReason.kNotify) != 0))
            {
                AddDriverJointAsNotify(obj);

                if (ShouldBuildSupport)
                {
                    var features = new HashSet<Guid>();
                    features.UnionWith(GetFeatures(obj));
                    features.UnionWith(GetDrivenBolts(obj));
                    features.UnionWith(GetDrivenJoints(obj, false));
                    features.UnionWith(GetDrivenWelds(obj));
                    foreach (Guid uFeature in features)
                    {
                        AddSupportItem(uFeature);
                    }
                }

                // kHardFeatureChanged is not set, so a later hard-feature-changed visit still
                // passes its guard and escalates.
                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // At support level only the element's own features are pulled in, not its bolts, welds
            // or joints.
            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                var features = new HashSet<Guid>();
                features.UnionWith(GetFeatures(obj));
                foreach (Guid uFeature in features)
                {
                    AddSupportItem(uFeature);
                }

                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            // Reached for kUnset or any reason without the tier bits tested above.
            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// For a user-defined point the only targets are the joints it drives and its driving
        /// joint, handled in the same tiers as AtomicElement.
        /// </summary>
        public override void visit_UserDefinedPoint(UserDefinedPoint obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                var joints = new HashSet<Guid>();
                joints.UnionWith(GetDrivenJoints(obj, false));
                foreach (Guid uDriven in joints)
                {
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kErased);
                }

                AddDriverJointAsErase(obj);

                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
            {
                var joints = new HashSet<Guid>();
                joints.UnionWith(GetDrivenJoints(obj, false));
                foreach (Guid uDriven in joints)
                {
                    // On a hard change all driven joints rebuild, whether or not they follow
                    // feature changes.
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kHardChange);
                }

                AddDriverJointAsNotify(obj);

                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)
            {
                var updatedJoints = new HashSet<Guid>();
                // These are the joints that follow feature changes; they are queued as
                // kHardChange.
                var joints = GetDrivenJoints(obj, true);
                updatedJoints.UnionWith(joints);
                foreach (Guid uUpdated in updatedJoints)
                {
                    AddNewlyChangedItem(uUpdated, RegenInfo.eRegenReason.kHardChange);
                }

                AddDriverJointAsNotify(obj);

                if (ShouldBuildSupport)
                {
                    //NOTE: we are asking for not updated joints, the ones that dont care about features
                    var notUpdatedJoints = GetDrivenJoints(obj, false);
                    var newJoints = new HashSet<Guid>();
                    newJoints.UnionWith(notUpdatedJoints);
                    // The joints that do not follow feature changes are added as support only, for
                    // example {B, C} when the driven set is {A, B, C} and only A follows feature
                    // changes.
                    newJoints.ExceptWith(joints);
                    foreach (Guid uJoint in newJoints)
                    {
                        AddSupportItem(uJoint);
                    }
                }

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            // As in visit_AtomicElement, there is no return guard at this tier; the assertion only
            // flags the weak bit being already set.
            SCAssert.Assert((_regenInfo._reason & RegenInfo.eRegenReason.kWeakFeatureChanged) == 0, "We are wasting time here");
            if (((_regenReason & RegenInfo.eRegenReason.kWeakFeatureChanged) != 0) || ((_regenReason & RegenInfo.eRegenReason.kNotify) != 0))
            {
                AddDriverJointAsNotify(obj);

                if (ShouldBuildSupport)
                {
                    var joints = new HashSet<Guid>();
                    joints.UnionWith(GetDrivenJoints(obj, false));
                    foreach (Guid uJoint in joints)
                    {
                        AddSupportItem(uJoint);
                    }
                }

                _regenInfo._reason |= RegenInfo.eRegenReason.kWeakFeatureChanged | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // At support level nothing related is queued.
            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// For a folded plate, every fold relation is queued with the incoming reason's tier. The
        /// method then continues into visit_Plate, except where a guard returns first; it does not
        /// set _regenInfo._reason itself.
        /// </summary>
        public override void visit_FoldedPlate(FoldedPlate obj)
        {
            // The fold relations are gathered before any guard, so this lookup runs even on visits
            // that return straight away.
            var uOwners = new HashSet<Guid>();
            var folds = obj.GetAllFoldRelations();
            uOwners.UnionWith(folds.Select(x => x.GetUniqueId()));

            // Returning here also skips visit_Plate.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
            {
                //NOTE: ATT must go
                return;
            }

            // Unlike the other visit methods, handling a tier here does not return, so control
            // goes on to visit_Plate after queuing.
            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                foreach (Guid uOwner in uOwners)
                {
                    AddNewlyChangedItem(uOwner, RegenInfo.eRegenReason.kErased);
                }
            }
            else
            {
                // This guard returns before visit_Plate, so a plate already marked kHardChange
                // gets no plate-level work on this visit.
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                    return;

                if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
                {
                    foreach (Guid uOwner in uOwners)
                    {
                        AddNewlyChangedItem(uOwner, RegenInfo.eRegenReason.kHardChange);
                    }
                }
                else
                {
                    // Any feature or notify bit already set ends the visit, visit_Plate included.
                    if (((_regenInfo._reason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0) ||
                        ((_regenInfo._reason & RegenInfo.eRegenReason.kWeakFeatureChanged) != 0) ||
                        ((_regenInfo._reason & RegenInfo.eRegenReason.kNotify) != 0))
                        return;

                    // All three weaker reasons collapse to kNotify for the fold relations.
                    if (((_regenReason & RegenInfo.eRegenReason.kHardFeatureChanged) != 0)||
                        ((_regenReason & RegenInfo.eRegenReason.kWeakFeatureChanged) != 0) ||
                        ((_regenReason & RegenInfo.eRegenReason.kNotify) != 0))
                    {
                        foreach (Guid uOwner in uOwners)
                        {
                            AddNewlyChangedItem(uOwner, RegenInfo.eRegenReason.kNotify);
                        }
                    }
                }
            }

            // Also reached when the incoming reason matches none of the tiers above, such as
            // kSupport alone, so no fold relation is queued in that case.
            visit_Plate(obj);
        }

        /// <summary>
        /// A fold relation passes its own reason up to the folded plate it belongs to, at the
        /// matching tier.
        /// </summary>
        public override void visit_PlateFoldRelation(PlateFoldRelation obj)
        {
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                var owner = obj.FoldedPlateParent;
                // Erasing a fold erases the whole folded plate that owns it.
                AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kErased);

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;
            if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
            {
                var owner = obj.FoldedPlateParent;
                // The parent plate must be rebuilt around the changed fold.
                AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kHardChange);

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kNotify) != 0)
                return;
            // On notify the parent is notified, and kSupport is recorded alongside kNotify so that
            // a later support visit returns early.
            if ((_regenReason & RegenInfo.eRegenReason.kNotify) != 0)
            {
                var owner = obj.FoldedPlateParent;
                AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kNotify);

                _regenInfo._reason |= RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            // At support level nothing related is queued.
            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// For a bolt pattern, the objects it connects are told a weak feature change because their
        /// holes change, while the holes it produced follow the bolt's own tier.
        /// </summary>
        public override void visit_ScrewBoltPattern(ScrewBoltPattern obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                // Connected objects get kWeakFeatureChanged whether the bolt is erased or changed,
                // because only their holes are affected.
                var connectedObjects = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                foreach (Guid uConnected in connectedObjects)
                {
                    AddNewlyChangedItem(uConnected, RegenInfo.eRegenReason.kWeakFeatureChanged);
                }

                // The holes are collected from the objects driven by the bolt's connection, and
                // they are erased together with the bolt.
                var boltHoles = GetBoltHoles(obj);
                foreach (Guid uBoltHole in boltHoles)
                {
                    AddNewlyChangedItem(uBoltHole, RegenInfo.eRegenReason.kErased);
                }

                AddDriverJointAsErase(obj);

                // kNotify and kWeakFeatureChanged are not set, but the kErased guard stops any
                // later visit before they would be read.
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
            {
                var connectedObjects = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                foreach (Guid uConnected in connectedObjects)
                {
                    AddNewlyChangedItem(uConnected, RegenInfo.eRegenReason.kWeakFeatureChanged);
                }

                var boltHoles = GetBoltHoles(obj);
                foreach (Guid uBoltHole in boltHoles)
                {
                    // On a hard change the holes are rebuilt, not erased.
                    AddNewlyChangedItem(uBoltHole, RegenInfo.eRegenReason.kHardChange);
                }

                AddDriverJointAsNotify(obj);

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kSupport;
                return;
            }

            // This type has no notify tier, so a reason of kNotify alone falls through to the
            // assertion.
            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// For a weld pattern, erasing notifies the welded objects, while notify and hard change
        /// only notify the driving joint and may add the welded objects as support.
        /// </summary>
        public override void visit_WeldPattern(WeldPattern obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                var connectedObjects = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                foreach (Guid uConnected in connectedObjects)
                {
                    // The welded objects remain and are only notified, with kNotify, unlike bolts,
                    // whose connected objects get kWeakFeatureChanged.
                    AddNewlyChangedItem(uConnected, RegenInfo.eRegenReason.kNotify);
                }

                AddDriverJointAsErase(obj);

                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;

            // The two reasons share one branch, and both record kHardChange so that the guard
            // above blocks later notify or hard-change visits.
            if (((_regenReason & RegenInfo.eRegenReason.kNotify) != 0) ||
                ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0))
            {
                AddDriverJointAsNotify(obj);

                if (ShouldBuildSupport)
                {
                    // The connected-object lookup runs only when support is requested, unlike the
                    // erase branch where it always runs.
                    var connectedObjects = HelperMethods.GetConnectedObjects(_att.RevitLink, obj);
                    foreach (Guid uConnected in connectedObjects)
                    {
                        AddSupportItem(uConnected);
                    }
                }

                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// A connector is handled like a weld pattern, except that the objects it drives are found
        /// through GetDrivenWelds.
        /// </summary>
        public override void visit_Connector(Connector obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                return;

            // The count and the weld list are taken before the tiers, so the assertion checks that
            // every driven object of the connector resolved to a weld, whatever the reason.
            int nOthers = obj.NumberOfDrivenConObj;
            var driven = GetDrivenWelds(obj);
            SCAssert.Assert(nOthers == driven.Count(), "Wrong assumption about connector driven");

            if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
            {
                foreach (Guid uDriven in driven)
                {
                    // Driven welds are notified rather than erased when the connector goes.
                    AddNewlyChangedItem(uDriven, RegenInfo.eRegenReason.kNotify);
                }

                AddDriverJointAsErase(obj);

                _regenInfo._reason |= RegenInfo.eRegenReason.kAll;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                return;

            // Notify and hard change share one branch; welds are added as support only.
            if (((_regenReason & RegenInfo.eRegenReason.kNotify) != 0) ||
                ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0))
            {
                AddDriverJointAsNotify(obj);

                if (ShouldBuildSupport)
                {
                    foreach (Guid uDriven in driven)
                    {
                        AddSupportItem(uDriven);
                    }
                }
                
                _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                return;
            }

            if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                return;

            if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
            {
                _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                return;
            }

            SCAssert.Assert(false, "Unknown / unhandled regen reason");
        }

        /// <summary>
        /// A connection hole feature passes changes to the object that owns it as a weak feature
        /// change. With no owner the method does nothing, not even the assertion or any bit update.
        /// </summary>
        public override void visit_ConnectionHoleFeature(ConnectionHoleFeature obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            var owner = obj.GetOwner();
            if (owner != null)
            {
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                    return;

                if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
                {
                    // The owner has to drop or rebuild this hole, which counts as a weak feature
                    // change even when the hole is erased.
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kWeakFeatureChanged);
                    AddDriverJointAsErase(obj);

                    // kNotify is set here although the driving joint is queued as erased.
                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                    return;
                }

                if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                    return;

                // The same weak feature change goes to the owner as in the erase branch; only the
                // driving joint is notified instead of erased.
                if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
                {
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kWeakFeatureChanged);
                    AddDriverJointAsNotify(obj);

                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                    return;
                }

                if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                    return;

                // At support level nothing related is queued.
                if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
                {
                    _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                    return;
                }

                SCAssert.Assert(false, "Unknown / unhandled regen reason");
            }
        }

        /// <summary>
        /// A general feature passes changes to its owner as a hard feature change, which is
        /// stronger than the weak change a hole feature sends. Without an owner nothing happens.
        /// </summary>
        public override void visit_FeatureObject(FeatureObject obj)
        {
            if (obj == null)
            {
                SCAssert.Assert(false, "Invalid fabrication object in regeneration");
                return;
            }

            var owner = obj.GetOwner();
            if (owner != null)
            {
                if ((_regenInfo._reason & RegenInfo.eRegenReason.kErased) != 0)
                    return;

                if ((_regenReason & RegenInfo.eRegenReason.kErased) != 0)
                {
                    // The owner gets kHardFeatureChanged, so for an AtomicElement owner its
                    // feature-sensitive joints are rebuilt on its own visit.
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kHardFeatureChanged);
                    AddDriverJointAsErase(obj);

                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kErased | RegenInfo.eRegenReason.kSupport;
                    return;
                }

                if ((_regenInfo._reason & RegenInfo.eRegenReason.kHardChange) != 0)
                    return;


                // A hard change queues the owner the same way as an erase; only the driving
                // joint's reason differs.
                if ((_regenReason & RegenInfo.eRegenReason.kHardChange) != 0)
                {
                    AddNewlyChangedItem(owner.GetUniqueId(), RegenInfo.eRegenReason.kHardFeatureChanged);
                    AddDriverJointAsNotify(obj);

                    _regenInfo._reason |= RegenInfo.eRegenReason.kHardChange | RegenInfo.eRegenReason.kNotify | RegenInfo.eRegenReason.kSupport;
                    return;
                }

                if ((_regenInfo._reason & RegenInfo.eRegenReason.kSupport) != 0)
                    return;

                // At support level nothing related is queued.
                if ((_regenReason & RegenInfo.eRegenReason.kSupport) != 0)
                {
                    _regenInfo._reason |= RegenInfo.eRegenReason.kSupport;
                    return;
                }

                SCAssert.Assert(false, "Unknown / unhandled regen reason");
            }
        }

        /// <summary>
        /// Finds the single object driving this element and queues it. A connection object is
        /// replaced by its means (the bolt or weld pattern), and any other driver is queued itself.
        /// If there is no driver, no connection, or no means, nothing is queued.
        /// </summary>
        private void AddDriverJointAs(ConstructionElement ce, RegenInfo.eRegenReason rr, bool bSupport)
        {
            // to be used only for atomic, which has this limitation, only has one driver
            var driver = ce.DrivingPassiveConstructionObject;
            if (driver != null)
            {
                var connectionCon = driver as ConnectionConstructionObject;
                if (connectionCon != null)
                {
                    var conn = connectionCon.GetConnection();
                    if (conn != null)
                    {
                        // Only means index 0 is read, so if a connection held more than one means
                        // the rest would not be queued.
                        SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");
                        var means = conn.getMeans(0);
                        if (means != null)
                        {
                            // bSupport takes precedence: the rr argument is ignored and kSupport
                            // is used instead.
                            if (bSupport)
                                AddSupportItem(means.GetUniqueId());
                            else
                                AddNewlyChangedItem(means.GetUniqueId(), rr);
                        }
                    }
                }
                else
                {
                    // Non-connection drivers, such as joints, are queued by their own Guid.
                    if (bSupport)
                        AddSupportItem(driver.GetUniqueId());
                    else
                        AddNewlyChangedItem(driver.GetUniqueId(), rr);
                }
            }
        }

        private void AddDriverJointAsErase(ConstructionElement ce)
        {
            AddDriverJointAs(ce, RegenInfo.eRegenReason.kErased, false);
        }

        private void AddDriverJointAsNotify(ConstructionElement ce)
        {
            AddDriverJointAs(ce, RegenInfo.eRegenReason.kNotify, false);
        }

        /// <summary>
        /// kUnset is ignored here, because with bSupport true the support flag is used instead.
        /// </summary>
        private void AddDriverJointAsSupport(ConstructionElement ce)
        {
            AddDriverJointAs(ce, RegenInfo.eRegenReason.kUnset, true);
        }

        /// <summary>
        /// Merges rr into the Guid's entry. For example, an entry holding kNotify that receives
        /// kSupport becomes kNotify | kSupport, and an unseen Guid is stored with rr alone.
        /// </summary>
        private void AddNewlyChangedItem(Guid uid, RegenInfo.eRegenReason rr)
        {
            // The initial value is overwritten by TryGetValue, so it is only a placeholder.
            RegenInfo.eRegenReason rrExisting = RegenInfo.eRegenReason.kUnset;
            if (_newItems2Process.TryGetValue(uid, out rrExisting))
            {
                rrExisting |= rr;
            }
            else
            {
                rrExisting = rr;
            }
            _newItems2Process[uid] = rrExisting;

            // AddChild receives only the new rr, not the merged value, and it is called on every
            // call, including repeats for the same Guid.
            _regenInfo.AddChild(uid, rr);
        }

        /// <summary>
        /// Support is not a separate list; it is the kSupport flag in the same dictionary, merged
        /// with any stronger reason already there.
        /// </summary>
        private void AddSupportItem(Guid uid)
        {
            AddNewlyChangedItem(uid, RegenInfo.eRegenReason.kSupport);
        }

        /// <summary>
        /// Maps AS object ids to Guids through the RevitLink lookup. Ids without a mapping are
        /// dropped, so the result can be shorter than the input, and it keeps the input order and
        /// any duplicates.
        /// </summary>
        private IEnumerable<Guid> GetUids(IEnumerable<ObjectId> ids)
        {
            var result = new List<Guid>();
            foreach (ObjectId id in ids)
            {
                var handle = id.Handle;
                var uid = _att.RevitLink.GetExtUniqueId(handle);
                // An empty Guid means the handle is not in the lookup.
                if (Guid.Empty == uid)
                {
                    //because we know features dont have timestamp
                    var obj = FilerObject.GetFilerObjectByHandle(handle);
                    if (obj != null)
                    {
                        var uidTest = obj.GetUniqueId();
                        // The assertion checks that an unmapped object really has no unique id of
                        // its own; any other case points to a missing entry in the handle-to-Guid
                        // lookup.
                        SCAssert.Assert(Guid.Empty == uidTest, "Missing association in AS handle-Guid dictionary");
                    }
                    // Skipped ids are never reported to the caller, so downstream code sees only
                    // mapped objects.
                    continue;
                }

                result.Add(uid);
            }

            return result;
        }

        /// <summary>
        /// Returns the Guids of the element's features, with unmapped ones dropped by GetUids. A
        /// null element gives an empty list.
        /// </summary>
        private IEnumerable<Guid> GetFeatures(AtomicElement atomi)
        {
            var result = new List<Guid>();
            if (atomi != null)
            {
                var ids = atomi.GetFeatures(false);
                if (ids.Any())
                {
                    result.AddRange(GetUids(ids));
                }
            }

            return result;
        }
        /// <summary>
        /// Collects one Guid per driven object. A connection object contributes its single means
        /// (bolt or weld pattern), an auto-constructed joint contributes itself, and any other type
        /// trips the assertion and is skipped. Null driven slots are skipped.
        /// </summary>
        private IEnumerable<Guid> GetAllDriven(ActiveConstructionElement ace)
        {
            var result = new List<Guid>();
            if (ace != null)
            {
                var nDriven = ace.NumberOfDrivenConObj;
                for (int i = 0; i < nDriven; ++i)
                {
                    var driven = ace.GetDrivenConObj(i);
                    if (driven != null)
                    {
                        var connCon = driven as ConnectionConstructionObject;
                        if (connCon != null)
                        {
                            var conn = connCon.GetConnection();
                            if (conn != null)
                            {
                                SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");
                                var means = conn.getMeans(0);
                                if (means != null)
                                {
                                    // Only bolt and weld patterns are expected as means; anything
                                    // else is still added after the assertion.
                                    SCAssert.Assert(means is ScrewBoltPattern || means is WeldPattern, "Wrong assumption here?");
                                    Guid uidBolt = means.GetUniqueId();
                                    result.Add(uidBolt);
                                }
                            }
                        }
                        else
                        {
                            var autoCon = driven as AutoConstructionObject;
                            if (autoCon != null)
                            {
                                Guid uid = autoCon.GetUniqueId();
                                result.Add(uid);
                            }
                            else
                            {
                                SCAssert.Assert(false, "Wrong assumption here? What type of object is this?");
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the Guids of a joint's drivers, with unmapped handles dropped by GetUids. A null
        /// joint or empty driver list gives an empty list.
        /// </summary>
        private IEnumerable<Guid> GetAllDrivers(PassiveConstructionObject pce)
        {
            var result = new List<Guid>();
            if (pce != null)
            {
                var allDrivers = pce.Drivers;
                if (allDrivers.Any())
                {
                    result.AddRange(GetUids(allDrivers));
                }
            }

            return result;
        }

        /// <summary>
        /// The same lookup as GetAllDrivers, but over the objects the joint drives, reached through
        /// its Drivens ids rather than indexed access.
        /// </summary>
        private IEnumerable<Guid> GetAllDriven(PassiveConstructionObject pce)
        {
            var result = new List<Guid>();
            if (pce != null)
            {
                var allDrivens = pce.Drivens;
                if (allDrivens.Any())
                {
                    result.AddRange(GetUids(allDrivens));
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the same driven slots as GetAllDriven but keeps only means that are
        /// ScrewBoltPattern. Joints and welds are left out, and non-connection objects are skipped
        /// without an assertion.
        /// </summary>
        private IEnumerable<Guid> GetDrivenBolts(ActiveConstructionElement ace)
        {
            var result = new List<Guid>();
            if (ace != null)
            {
                var nDriven = ace.NumberOfDrivenConObj;
                for (int i = 0; i < nDriven; ++i)
                {
                    var driven = ace.GetDrivenConObj(i);
                    if (driven != null)
                    {
                        var connCon = driven as ConnectionConstructionObject;
                        if (connCon != null)
                        {
                            var conn = connCon.GetConnection();
                            if (conn != null)
                            {
                                SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");
                                var means = conn.getMeans(0);
                                if (means != null)
                                {
                                    SCAssert.Assert(means is ScrewBoltPattern || means is WeldPattern, "Wrong assumption here?");
                                    if (means is ScrewBoltPattern)
                                    {
                                        Guid uidBolt = means.GetUniqueId();
                                        result.Add(uidBolt);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The counterpart of GetDrivenBolts that keeps only WeldPattern means. visit_Connector
        /// counts these against NumberOfDrivenConObj.
        /// </summary>
        private IEnumerable<Guid> GetDrivenWelds(ActiveConstructionElement ace)
        {
            var result = new List<Guid>();
            if (ace != null)
            {
                var nDriven = ace.NumberOfDrivenConObj;
                for (int i = 0; i < nDriven; ++i)
                {
                    var driven = ace.GetDrivenConObj(i);
                    if (driven != null)
                    {
                        var connCon = driven as ConnectionConstructionObject;
                        if (connCon != null)
                        {
                            var conn = connCon.GetConnection();
                            if (conn != null)
                            {
                                SCAssert.Assert(1 == conn.getNumberOfMeans(), "What type of connection is this?");
                                var means = conn.getMeans(0);
                                if (means != null)
                                {
                                    SCAssert.Assert(means is ScrewBoltPattern || means is WeldPattern, "Wrong assumption here?");
                                    if (means is WeldPattern)
                                    {
                                        Guid uidWeld = means.GetUniqueId();
                                        result.Add(uidWeld);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps only auto-constructed joints among the driven objects. With the flag set it
        /// narrows them further to user joints whose UpdateWhenDriverFeatChanged is true; other
        /// auto joints are dropped in that mode.
        /// </summary>
        private IEnumerable<Guid> GetDrivenJoints(ActiveConstructionElement ace, bool bOnlyThoseThatCareAboutFeatures)
        {
            var result = new List<Guid>();
            if (ace != null)
            {
                var nDriven = ace.NumberOfDrivenConObj;
                for (int i = 0; i < nDriven; ++i)
                {
                    var driven = ace.GetDrivenConObj(i);
                    if (driven != null)
                    {
                        var autoCon = driven as AutoConstructionObject;
                        if (autoCon != null)
                        {
                            if (bOnlyThoseThatCareAboutFeatures)
                            {
                                var userAutoCon = autoCon as UserAutoConstructionObject;
                                // A plain AutoConstructionObject that is not a
                                // UserAutoConstructionObject fails this test and is excluded when
                                // the flag is set.
                                if (userAutoCon != null && userAutoCon.UpdateWhenDriverFeatChanged)
                                {
                                    Guid uid = autoCon.GetUniqueId();
                                    result.Add(uid);
                                }
                            }
                            else
                            {
                                Guid uid = autoCon.GetUniqueId();
                                result.Add(uid);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gathers the objects driven by each object that the bolt's connection drives. A null bolt
        /// or connection gives an empty result.
        /// </summary>
        private IEnumerable<Guid> GetBoltHoles(ScrewBoltPattern bolt)
        {
            // Declared as IEnumerable so that Union can be chained. Each GetAllDriven call runs
            // right away, while the merging is deferred until the caller enumerates the result.
            IEnumerable<Guid> rslt = new List<Guid>();

            if (bolt != null)
            {
                var connection = bolt.GetConnection();
                if (connection != null)
                {
                    var nDriven = connection.NumberOfDrivenConObj;
                    for (int i = 0; i < nDriven; ++i)
                    {
                        var driven = connection.GetDrivenConObj(i);
                        // Union removes Guids that appear under more than one driven object, so
                        // each hole is queued once.
                        rslt = rslt.Union(GetAllDriven(driven));
                    }
                }
            }

            return rslt;
        }
    }
}
