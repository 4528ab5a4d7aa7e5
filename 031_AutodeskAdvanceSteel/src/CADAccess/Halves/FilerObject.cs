namespace Autodesk.AdvanceSteel.CADAccess
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Autodesk.AdvanceSteel.CADLink.Database;

    /// <summary>
    /// The other half of FilerObject: its kind, its database id and layer, and the wrapper of the right class for a
    /// native object (the most derived wrapper class whose Type() is the object's kind).
    /// </summary>
    public partial class FilerObject
    {
        private static Dictionary<eObjectType, Type> s_wrapperTypes;

        public virtual eObjectType Type()
        {
            return eObjectType.kFilerObject;
        }

        public virtual bool IsKindOf(eObjectType objType)
        {
            return objType == eObjectType.kFilerObject;
        }

        /// <summary>
        /// The object's id in its database; a wrapper without a native object has a null id.
        /// </summary>
        public unsafe ObjectId GetObjectId()
        {
            ObjectId id = IdOf(m_pFilerObject != null ? NativeMethods.GetObjectHandle(m_pFilerObject) : 0L);
            GC.KeepAlive(this);
            return id;
        }

        internal static unsafe ObjectId IdOf(long handle)
        {
            AstDbObjectId native = default(AstDbObjectId);
            AstDbObjectId.setHandle(&native, handle);
            return new ObjectId(&native);
        }

        public unsafe void SetLayer(string layer, bool bCreateIfMissing)
        {
            if (m_pFilerObject != null)
                NativeMethods.SetObjectValue(m_pFilerObject, "Layer", layer);
            GC.KeepAlive(this);
        }

        private static Dictionary<eObjectType, Type> WrapperTypes
        {
            get
            {
                if (s_wrapperTypes == null)
                {
                    var types = new Dictionary<eObjectType, Type>();
                    foreach (Type type in typeof(FilerObject).Assembly.GetTypes())
                    {
                        if (!typeof(FilerObject).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericType)
                            continue;
                        var kind = ((FilerObject)FormatterServices.GetUninitializedObject(type)).Type();
                        Type known;
                        if (!types.TryGetValue(kind, out known) || known.IsAssignableFrom(type))
                            types[kind] = type;
                    }
                    s_wrapperTypes = types;
                }
                return s_wrapperTypes;
            }
        }

        /// <summary>
        /// True when objects of the first kind are also of the second (by their wrapper classes).
        /// </summary>
        internal static bool IsKindOf(eObjectType type, eObjectType baseType)
        {
            Type wrapper;
            if (!WrapperTypes.TryGetValue(type, out wrapper))
                return type == baseType;
            return ((FilerObject)FormatterServices.GetUninitializedObject(wrapper)).IsKindOf(baseType);
        }

        /// <summary>
        /// The object with the id, opened normally; null when there is none.
        /// </summary>
        public static FilerObject GetFilerObject(ObjectId id)
        {
            return DatabaseManager.Open(id);
        }

        /// <summary>
        /// A wrapper of the object's own class around the native object (which it then owns); null for null.
        /// </summary>
        public static unsafe FilerObject GetFilerObject(ASObjectsAPI.FilerObject* pNative)
        {
            if (pNative == null)
                return null;
            Type wrapper;
            if (!WrapperTypes.TryGetValue((eObjectType)NativeMethods.GetObjectType(pNative), out wrapper))
                wrapper = typeof(FilerObject);
            // Each wrapper's constructor from a native object only stores it; so does this.
            var obj = (FilerObject)FormatterServices.GetUninitializedObject(wrapper);
            obj.m_pFilerObject = pNative;
            return obj;
        }
    }
}
