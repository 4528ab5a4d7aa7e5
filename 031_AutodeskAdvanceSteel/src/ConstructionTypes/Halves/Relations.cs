namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.CADLink.Database;

    /// <summary>
    /// The other half of ActiveConstructionElement, as part 018 calls it: the passive construction objects that the
    /// element drives (those it is a driver of), and the engine's update validator.
    /// </summary>
    public partial class ActiveConstructionElement
    {
        public static void setConstructionUpdateValidator(IConstructionUpdateValidator validator)
        {
            NativeMethods.UpdateValidator = validator;
        }

        public unsafe int NumberOfDrivenConObj
        {
            get
            {
                int count = m_pFilerObject != null ? NativeMethods.Referencing(m_pFilerObject, "Drivers", eObjectType.kPassiveConstructionObject).Count : 0;
                GC.KeepAlive(this);
                return count;
            }
        }

        /// <summary>
        /// The driven object at the index (in the drawing's order); null out of range.
        /// </summary>
        public unsafe PassiveConstructionObject GetDrivenConObj(int index)
        {
            PassiveConstructionObject driven = null;
            if (m_pFilerObject != null)
            {
                List<long> handles = NativeMethods.Referencing(m_pFilerObject, "Drivers", eObjectType.kPassiveConstructionObject);
                if (index >= 0 && index < handles.Count)
                    driven = GetFilerObject(NativeMethods.OpenObject(handles[index])) as PassiveConstructionObject;
            }
            GC.KeepAlive(this);
            return driven;
        }
    }

    /// <summary>
    /// The other half of ExternalConElement: the resolver of external elements that the engine asks.
    /// </summary>
    public partial class ExternalConElement
    {
        public static void RegisterExternalResolver(IExternalElementResolver resolver)
        {
            NativeMethods.ExternalResolver = resolver;
        }
    }

    /// <summary>
    /// The other half of ConnectionConstructionObject: the connection it made.
    /// </summary>
    public partial class ConnectionConstructionObject
    {
        public unsafe Autodesk.AdvanceSteel.Connection.Connection GetConnection()
        {
            var connection = m_pFilerObject != null ? GetFilerObject(NativeMethods.OpenRelated(m_pFilerObject, "Connection")) as Autodesk.AdvanceSteel.Connection.Connection : null;
            GC.KeepAlive(this);
            return connection;
        }
    }

    /// <summary>
    /// The other half of PassiveConstructionObject: its rule and the rule's parameter set.
    /// </summary>
    public partial class PassiveConstructionObject
    {
        public unsafe RuleParameterSet ParameterSet
        {
            get
            {
                var set = m_pFilerObject != null ? GetFilerObject(NativeMethods.OpenRelated(m_pFilerObject, "ParameterSet")) as RuleParameterSet : null;
                GC.KeepAlive(this);
                return set;
            }
        }

        public unsafe ConstructionRule Rule
        {
            get
            {
                var rule = m_pFilerObject != null ? GetFilerObject(NativeMethods.OpenRelated(m_pFilerObject, "Rule")) as ConstructionRule : null;
                GC.KeepAlive(this);
                return rule;
            }
        }
    }

    /// <summary>
    /// The other half of FeatureObject: the element that owns the feature.
    /// </summary>
    public partial class FeatureObject
    {
        public unsafe FilerObject GetOwner()
        {
            FilerObject owner = m_pFilerObject != null ? GetFilerObject(NativeMethods.OpenRelated(m_pFilerObject, "Owner")) : null;
            GC.KeepAlive(this);
            return owner;
        }
    }

    /// <summary>
    /// The other half of AtomicElement, as part 018 calls it: the features it owns, the connection it is a means of,
    /// and its material's name.
    /// </summary>
    public partial class AtomicElement
    {
        public unsafe IEnumerable<ObjectId> GetFeatures(bool bAll = true)
        {
            List<ObjectId> ids = m_pFilerObject != null
                ? NativeMethods.Referencing(m_pFilerObject, "Owner", eObjectType.kFeatureObject).Select(IdOf).ToList()
                : new List<ObjectId>();
            GC.KeepAlive(this);
            return ids;
        }

        public unsafe Autodesk.AdvanceSteel.Connection.Connection GetConnection()
        {
            var connection = m_pFilerObject != null ? GetFilerObject(NativeMethods.OpenRelated(m_pFilerObject, "Connection")) as Autodesk.AdvanceSteel.Connection.Connection : null;
            GC.KeepAlive(this);
            return connection;
        }

        public unsafe string Material
        {
            get { return m_pFilerObject != null ? (string)NativeMethods.GetObjectValue(m_pFilerObject, "Material", "") : ""; }
            set
            {
                if (m_pFilerObject != null)
                    NativeMethods.SetObjectValue(m_pFilerObject, "Material", value);
            }
        }
    }

    /// <summary>
    /// The other half of UserAutoConstructionObject, as part 018 calls it: the name its rule type runs under.
    /// </summary>
    public partial class UserAutoConstructionObject
    {
        public unsafe string NewRuleTypeRunName
        {
            get { return m_pFilerObject != null ? (string)NativeMethods.GetObjectValue(m_pFilerObject, "RuleName", "") : ""; }
        }
    }

    /// <summary>
    /// The other half of UserDefinedConnectionInstance: extended data kept with it by key.
    /// </summary>
    public partial class UserDefinedConnectionInstance
    {
        /// <summary>
        /// The data kept under the key; null when there is none.
        /// </summary>
        public unsafe byte[] getXData(string key)
        {
            return m_pFilerObject != null ? (byte[])NativeMethods.GetObjectValue(m_pFilerObject, "XData:" + key, null) : null;
        }

        public unsafe void setXData(string key, byte[] data)
        {
            if (m_pFilerObject != null)
                NativeMethods.SetObjectValue(m_pFilerObject, "XData:" + key, data);
        }
    }
}

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.CADLink.Database;
    using Autodesk.AdvanceSteel.DocumentManagement;
    using Autodesk.AdvanceSteel.Modelling;

    /// <summary>
    /// The other half of UserDefinedConnection, as part 018 calls it: a user connection template made in a drawing
    /// from one, two or three input beams and the objects it creates, and those created objects it kept.
    /// </summary>
    public partial class UserDefinedConnection
    {
        public static UserDefinedConnection CreateTemplate(OpenDatabase db, string name, Beam beam, Beam.eEnd beamEnd, List<ObjectId> created)
        {
            return Create(db, name, new[] { beam }, new[] { beamEnd }, created);
        }

        public static UserDefinedConnection CreateTemplate(OpenDatabase db, string name, Beam beam1, Beam beam2, List<ObjectId> created)
        {
            return Create(db, name, new[] { beam1, beam2 }, new[] { Beam.eEnd.kBoth, Beam.eEnd.kBoth }, created);
        }

        public static UserDefinedConnection CreateTemplate(OpenDatabase db, string name, Beam beam1, Beam beam2, Beam beam3, List<ObjectId> created)
        {
            return Create(db, name, new[] { beam1, beam2, beam3 }, new[] { Beam.eEnd.kBoth, Beam.eEnd.kBoth, Beam.eEnd.kBoth }, created);
        }

        private static unsafe UserDefinedConnection Create(OpenDatabase db, string name, Beam[] beams, Beam.eEnd[] ends, List<ObjectId> created)
        {
            return GetFilerObject(NativeMethods.NewUserConnectionTemplate(db.Native, name,
                beams.Select(b => NativeMethods.GetObjectHandle(b.GetFilerObject())), ends.Select(e => (int)e),
                created.Where(id => id != null).Select(id => (long)id.AsOldId()))) as UserDefinedConnection;
        }

        /// <summary>
        /// The ids of the objects the template creates.
        /// </summary>
        public unsafe List<ObjectId> Drivens
        {
            get
            {
                var ids = ((List<long>)NativeMethods.GetObjectValue(m_pFilerObject, "Drivens", new List<long>())).Select(IdOf).ToList();
                GC.KeepAlive(this);
                return ids;
            }
        }
    }

    /// <summary>
    /// The other half of UserDefinedConnectionInstance, as part 018 calls it: an instance of a template joining input
    /// beams in the current drawing, its unique id set, and whether erasing it erases what it drives.
    /// </summary>
    public partial class UserDefinedConnectionInstance
    {
        /// <summary>
        /// A new instance of the template of the name in the template drawing; null when it holds none.
        /// </summary>
        public static unsafe UserDefinedConnectionInstance CreateFrom(OpenDatabase templateDb, string templateName, List<ObjectId> beams, List<Beam.eEnd> beamEnds)
        {
            return GetFilerObject(NativeMethods.NewUserConnectionInstance(templateDb.Native, templateName,
                beams.Select(id => (long)id.AsOldId()), beamEnds.Select(e => (int)e))) as UserDefinedConnectionInstance;
        }

        public unsafe void SetUniqueId(Guid uid)
        {
            NativeMethods.SetObjectValue(m_pFilerObject, "UniqueId", uid);
            GC.KeepAlive(this);
        }

        public unsafe bool ShouldDeleteDrivenWhenDeleteJoint
        {
            get { return (bool)NativeMethods.GetObjectValue(m_pFilerObject, "ShouldDeleteDrivenWhenDeleteJoint", true); }
            set { NativeMethods.SetObjectValue(m_pFilerObject, "ShouldDeleteDrivenWhenDeleteJoint", value); }
        }
    }
}
