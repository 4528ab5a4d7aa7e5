/*
 * Wraps a native user auto construction object that serves as an IJoint. Each property and method
 * forwards to a Module1 call on the native pointer and returns 0, false or null when that pointer
 * is null. Input objects come from Drivers and created objects from Drivens, each opened through
 * DatabaseManager. SetInputObjects clears the native inputs and re-adds them, each with a group
 * id. Six static events, shared by every instance, report updates and queries. Handlers are added
 * and removed under a lock, and the raise_ and Joint methods invoke them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Modelling;
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public partial class UserAutoConstructionObject : AutoConstructionObject, IJoint
    {
        /// <summary>
        /// CheckStatus casts the raw native int to this enum, so a native value outside 0 to 3
        /// becomes an unnamed status.
        /// </summary>
        public enum NodeStatus
        {
            NodeUnknownStatus = 0,
            NodeWithoutConnection = 1,
            NodeSupported = 2,
            NodeNotSupported = 3,
            // The names part 018 uses for a supported node (its check passes) and a not supported one (it fails).
            kOk = NodeSupported,
            /// <summary>
            /// kFails has the same value as NodeNotSupported (3), just as kOk has the same value as
            /// NodeSupported (2). Comparing a status with either name gives the same result, and a
            /// switch cannot list both names.
            /// </summary>
            kFails = NodeNotSupported
        }

        public enum GUIDimension
        {
            kStandard,
            kBig,
            kCustom
        }

        /// <summary>
        /// This is the signature shared by all six static events: the open database and the id of
        /// the object concerned.
        /// </summary>
        public delegate void UpdatedEvent(OpenDatabase db, ObjectId id);

        /// <summary>
        /// These are the native dialog handler pointers, and the pointer constructor starts both at
        /// null.
        /// </summary>
        private unsafe JointDialogNative* m_pJointDlgHandler;

        private unsafe SmJointDialogNative* m_pSMJointDlgHandler;

        /// <summary>
        /// These six static fields back the six events of the same names, with one invocation list
        /// per event serving every instance. Null means there are no subscribers, and handlers stay
        /// registered until removed.
        /// </summary>
        private static UpdatedEvent m_beginUpdate;

        private static UpdatedEvent m_Updated;

        private static UpdatedEvent m_updateFailed;

        private static UpdatedEvent m_queryFinished;

        private static UpdatedEvent m_queryFailed;

        private static UpdatedEvent m_designParametersUpdated;

        public override FilerObject.eObjectType Type()
        {
            return FilerObject.eObjectType.kUserAutoConstructionObject;
        }

        /// <summary>
        /// Example: IsKindOf(kUserAutoConstructionObject) is true here, and any other type goes to
        /// AutoConstructionObject's override.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsKindOf(FilerObject.eObjectType objType)
        {
            bool result;
            if (objType != FilerObject.eObjectType.kUserAutoConstructionObject)
            {
                result = base.IsKindOf(objType);
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Forwards to the five-argument constructor with null as its fourth argument.
        /// </summary>
        public UserAutoConstructionObject(string ruleName, List<Tuple<FilerObject, Point3d>> inputDrivers, IFiler pFiler, List<Point3d> additionalInputPoints)
            : this(ruleName, inputDrivers, pFiler, null, additionalInputPoints)
        {
        }

        /// <summary>
        /// Same as above, but it also passes null for the filer.
        /// </summary>
        public UserAutoConstructionObject(string ruleName, List<Tuple<FilerObject, Point3d>> inputDrivers, List<Point3d> additionalInputPoints)
            : this(ruleName, inputDrivers, null, null, additionalInputPoints)
        {
        }

        internal unsafe UserAutoConstructionObject(ASObjectsAPI.FilerObject* pTrueObj)
            : base(pTrueObj)
        {
            // flag turns true only once both fields are set. If anything throws first, the finally
            // block disposes what the base constructor set up before the exception leaves.
            bool flag = false;
            try
            {
                m_pJointDlgHandler = null;
                m_pSMJointDlgHandler = null;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool A_0)
        {
            // On explicit disposal, ProcessDisposing runs first, and the finally block still lets
            // the base release its state if it throws. The finalizer path goes straight to the
            // base.
            if (A_0)
            {
                try
                {
                    ProcessDisposing();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Returns the native result as a raw int, or 0 when there is no native object.
        /// </summary>
        public unsafe int DetectNode()
        {
            var val = 0;
            var n = m_pFilerObject;
            if (n != null)
            {
                val = Module1.UserAutoConstructionObject_DetectNode((ASObjectsAPI.UserAutoConstructionObject*)n);
            }
            // Keeps this wrapper reachable until the native call has returned, so it cannot be
            // collected and finalized while its pointer is in use. The other accessors end the
            // same way.
            GC.KeepAlive(this);
            return val;
        }

        /// <summary>
        /// Hands the id to the native object unchanged, with no range check made here.
        /// </summary>
        public unsafe void SetOutputReportId(int nId)
        {
            var n = m_pFilerObject;
            if (n != null)
            {
                Module1.UserAutoConstructionObject_SetOutputReportId((ASObjectsAPI.UserAutoConstructionObject*)n, nId);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads the native status as an int and casts it. Without a native object, the result is
        /// the enum's zero value.
        /// </summary>
        public unsafe ConstructionElement.eApprovalStatus ApprovalStatus
        {
            get
            {
                var val = 0;
                var n = m_pFilerObject;
                if (n != null)
                {
                    val = (int)Module1.UserAutoConstructionObject_get_ApprovalStatus((ASObjectsAPI.UserAutoConstructionObject*)n);
                }
                GC.KeepAlive(this);
                return (ConstructionElement.eApprovalStatus)val;
            }
        }

        /// <summary>
        /// Setting is ignored when there is no native object, and reading then returns false.
        /// </summary>
        public unsafe bool UseDetailedTorsors
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                ASObjectsAPI.FilerObject* n;
                var result = false;
                n = m_pFilerObject;
                if (n != null)
                {
                    result = Module1.UserAutoConstructionObject_get_UseDetailedTorsors((ASObjectsAPI.UserAutoConstructionObject*)n);
                }
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                var n = m_pFilerObject;
                if (n != null)
                {
                    Module1.UserAutoConstructionObject_set_UseDetailedTorsors((ASObjectsAPI.UserAutoConstructionObject*)n, value);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Without a native object, this returns NodeUnknownStatus (0).
        /// </summary>
        public unsafe NodeStatus CheckStatus
        {
            get
            {
                var val = 0;
                var n = m_pFilerObject;
                if (n != null)
                {
                    val = (int)Module1.UserAutoConstructionObject_get_CheckStatus((ASObjectsAPI.UserAutoConstructionObject*)n);
                }
                GC.KeepAlive(this);
                return (NodeStatus)val;
            }
        }

        /// <summary>
        /// Runs the native update on this object, then the post-recompute step. Both are skipped
        /// when the pointer is null.
        /// </summary>
        public virtual unsafe void UpdateDrivenConstruction()
        {
            var n = m_pFilerObject;
            if (n != null)
            {
                Module1.PassiveConstructionObject_UpdateDrivenConstruction((ASObjectsAPI.PassiveConstructionObject*)n);
                // NewPostRecompute takes no object argument, so it does not act on this instance's
                // pointer.
                Module1.PassiveConstructionObject_NewPostRecompute();
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Calls GetObjectId on every read, and nothing is cached.
        /// </summary>
        public virtual ObjectId Id
        {
            get
            {
                return GetObjectId();
            }
        }

        /// <summary>
        /// Builds a new list by opening each id in Drivers through DatabaseManager.Open, in Drivers
        /// order. A list already returned does not follow later changes to the drivers.
        /// </summary>
        public virtual IEnumerable<FilerObject> InputObjects
        {
            get
            {
                var list = new List<FilerObject>();
                // The enumerator is disposed in finally even when DatabaseManager.Open throws
                // partway, and the partial list is then lost.
                var enumerator = Drivers.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        var current = enumerator.Current;
                        list.Add(DatabaseManager.Open(current));
                    }
                    return list;
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Works like InputObjects, but over Drivens.
        /// </summary>
        public virtual IEnumerable<FilerObject> CreatedObjects
        {
            get
            {
                var list = new List<FilerObject>();
                var enumerator = Drivens.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        var current = enumerator.Current;
                        list.Add(DatabaseManager.Open(current));
                    }
                    return list;
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless there is a native object and both sequences have the same count.
        /// Then it clears the native inputs and adds one input per object, paired with the group id
        /// at the same position. Both sequences are copied back to front, so inputs go in reverse
        /// order: objects [A, B, C] with ids [1, 2, 3] become arrays [C, B, A] and [3, 2, 1], and
        /// AddInput gets (C, 3), (B, 2), (A, 1).
        /// </summary>
        public virtual unsafe void SetInputObjects(IEnumerable<FilerObject> objects, IEnumerable<int> groupIds)
        {
            if (m_pFilerObject != null)
            {
                // Each sequence is enumerated twice: once here for the count and once to copy it.
                var num = objects.Count<FilerObject>();
                var groupCount = groupIds.Count<int>();
                if (num == groupCount)
                {
                    var pFilerObject = (ASObjectsAPI.UserAutoConstructionObject*)m_pFilerObject;
                    // Inputs are cleared before either sequence is copied. An exception from an
                    // enumeration, or from a null object below, therefore leaves the inputs
                    // cleared or only partly re-added.
                    Module1.UserAutoConstructionObject_ClearInputs(pFilerObject);
                    var array = new FilerObject[num];
                    var num2 = num - 1;
                    var enumerator2 = objects.GetEnumerator();
                    try
                    {
                        while (enumerator2.MoveNext())
                        {
                            var current = enumerator2.Current;
                            // num2 counts down from num - 1, so the first enumerated object lands
                            // in the last slot.
                            array[num2] = current;
                            num2--;
                        }
                    }
                    finally
                    {
                        if (enumerator2 != null)
                        {
                            enumerator2.Dispose();
                        }
                    }
                    var array2 = new int[num];
                    var num3 = num - 1;
                    var enumerator3 = groupIds.GetEnumerator();
                    try
                    {
                        while (enumerator3.MoveNext())
                        {
                            var current2 = enumerator3.Current;
                            array2[num3] = current2;
                            num3--;
                        }
                    }
                    finally
                    {
                        if (enumerator3 != null)
                        {
                            enumerator3.Dispose();
                        }
                    }
                    var j = 0;
                    // With zero objects, the inputs are only cleared.
                    if (0 < num)
                    {
                        do
                        {
                            // GetFilerObject supplies the native pointer of each wrapped object
                            // passed to AddInput.
                            Module1.UserAutoConstructionObject_AddInput(pFilerObject, array[j].GetFilerObject(), array2[j]);
                            j++;
                        }
                        while (j < num);
                    }
                }
            }
            GC.KeepAlive(this);
        }

        public virtual unsafe void SaveData()
        {
            var n = m_pFilerObject;
            if (n != null)
            {
                // Passes straight to the native call, and does nothing without a native object.
                Module1.UserAutoConstructionObject_SaveData((ASObjectsAPI.UserAutoConstructionObject*)n);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Wraps the native result in a new Filer, or returns null when there is no native object.
        /// </summary>
        public virtual unsafe IFiler Save()
        {
            Filer result = null;
            var n = m_pFilerObject;
            if (n != null)
            {
                result = new Filer(Module1.UserAutoConstructionObject_Save((ASObjectsAPI.UserAutoConstructionObject*)n));
            }
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Write-only; a value set while there is no native object is dropped.
        /// </summary>
        public virtual unsafe bool DefaultAttributeStateAccessible
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                var n = m_pFilerObject;
                if (n != null)
                {
                    Module1.UserAutoConstructionObject_set_DefaultAttributeStateAccessible((ASObjectsAPI.UserAutoConstructionObject*)n, value);
                }
                GC.KeepAlive(this);
            }
        }

        public static event UpdatedEvent BeginUpdate
        {
            // Synchronized on a static accessor locks on the class's Type object, so concurrent
            // add and remove calls cannot lose a handler. The other five events work the same way.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                UserAutoConstructionObject.m_beginUpdate = (UpdatedEvent)Delegate.Combine(UserAutoConstructionObject.m_beginUpdate, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                UserAutoConstructionObject.m_beginUpdate = (UpdatedEvent)Delegate.Remove(UserAutoConstructionObject.m_beginUpdate, value);
            }
        }

        protected static void raise_BeginUpdate(OpenDatabase value0, ObjectId value1)
        {
            // Copies the field to a local first, so a remove on another thread between the null
            // check and the call cannot leave a null to invoke. Handlers then run in subscription
            // order, and an exception from one stops the rest.
            var mBeginUpdate = UserAutoConstructionObject.m_beginUpdate;
            if (mBeginUpdate != null)
            {
                mBeginUpdate.Invoke(value0, value1);
            }
        }

        public static event UpdatedEvent Updated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                UserAutoConstructionObject.m_Updated = (UpdatedEvent)Delegate.Combine(UserAutoConstructionObject.m_Updated, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                UserAutoConstructionObject.m_Updated = (UpdatedEvent)Delegate.Remove(UserAutoConstructionObject.m_Updated, value);
            }
        }

        protected static void raise_Updated(OpenDatabase value0, ObjectId value1)
        {
            var mUpdated = UserAutoConstructionObject.m_Updated;
            if (mUpdated != null)
            {
                mUpdated.Invoke(value0, value1);
            }
        }

        public static event UpdatedEvent UpdateFailed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                UserAutoConstructionObject.m_updateFailed = (UpdatedEvent)Delegate.Combine(UserAutoConstructionObject.m_updateFailed, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                UserAutoConstructionObject.m_updateFailed = (UpdatedEvent)Delegate.Remove(UserAutoConstructionObject.m_updateFailed, value);
            }
        }

        protected static void raise_UpdateFailed(OpenDatabase value0, ObjectId value1)
        {
            var mUpdateFailed = UserAutoConstructionObject.m_updateFailed;
            if (mUpdateFailed != null)
            {
                mUpdateFailed.Invoke(value0, value1);
            }
        }

        public static event UpdatedEvent QueryFinished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                UserAutoConstructionObject.m_queryFinished = (UpdatedEvent)Delegate.Combine(UserAutoConstructionObject.m_queryFinished, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                UserAutoConstructionObject.m_queryFinished = (UpdatedEvent)Delegate.Remove(UserAutoConstructionObject.m_queryFinished, value);
            }
        }

        protected static void raise_QueryFinished(OpenDatabase value0, ObjectId value1)
        {
            var mQueryFinished = UserAutoConstructionObject.m_queryFinished;
            if (mQueryFinished != null)
            {
                mQueryFinished.Invoke(value0, value1);
            }
        }

        public static event UpdatedEvent QueryFailed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                UserAutoConstructionObject.m_queryFailed = (UpdatedEvent)Delegate.Combine(UserAutoConstructionObject.m_queryFailed, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                UserAutoConstructionObject.m_queryFailed = (UpdatedEvent)Delegate.Remove(UserAutoConstructionObject.m_queryFailed, value);
            }
        }

        protected static void raise_QueryFailed(OpenDatabase value0, ObjectId value1)
        {
            var mQueryFailed = UserAutoConstructionObject.m_queryFailed;
            if (mQueryFailed != null)
            {
                mQueryFailed.Invoke(value0, value1);
            }
        }

        public static event UpdatedEvent DesignParametersUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                UserAutoConstructionObject.m_designParametersUpdated = (UpdatedEvent)Delegate.Combine(UserAutoConstructionObject.m_designParametersUpdated, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                UserAutoConstructionObject.m_designParametersUpdated = (UpdatedEvent)Delegate.Remove(UserAutoConstructionObject.m_designParametersUpdated, value);
            }
        }

        protected static void raise_DesignParametersUpdated(OpenDatabase value0, ObjectId value1)
        {
            var mDesignParametersUpdated = UserAutoConstructionObject.m_designParametersUpdated;
            if (mDesignParametersUpdated != null)
            {
                mDesignParametersUpdated.Invoke(value0, value1);
            }
        }

        /// <summary>
        /// Read-only here, and false when there is no native object.
        /// </summary>
        public unsafe bool UpdateWhenDriverFeatChanged
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                ASObjectsAPI.FilerObject* n;
                var result = false;
                n = m_pFilerObject;
                if (n != null)
                {
                    result = Module1.UserAutoConstructionObject_get_UpdateWhenDriverFeatChanged((ASObjectsAPI.UserAutoConstructionObject*)n);
                }
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Subclasses such as CompoundBaseConstructionObject override this with their own visit
        /// method, so they never reach visit_UserAutoConstructionObject.
        /// </summary>
        public override void Accept(IVisitor visitor)
        {
            visitor.visit_UserAutoConstructionObject(this);
        }

        /// <summary>
        /// Raises BeginUpdate just as raise_BeginUpdate does, but is internal so other code in the
        /// assembly can raise it. The five methods below pair with the other events the same way.
        /// </summary>
        internal static void JointBeginUpdate(OpenDatabase db, ObjectId id)
        {
            var mBeginUpdate = UserAutoConstructionObject.m_beginUpdate;
            if (mBeginUpdate != null)
            {
                mBeginUpdate.Invoke(db, id);
            }
        }

        internal static void JointUpdated(OpenDatabase db, ObjectId id)
        {
            var mUpdated = UserAutoConstructionObject.m_Updated;
            if (mUpdated != null)
            {
                mUpdated.Invoke(db, id);
            }
        }

        internal static void JointUpdateFailed(OpenDatabase db, ObjectId id)
        {
            var mUpdateFailed = UserAutoConstructionObject.m_updateFailed;
            if (mUpdateFailed != null)
            {
                mUpdateFailed.Invoke(db, id);
            }
        }

        internal static void JointQueryFinished(OpenDatabase db, ObjectId id)
        {
            var mQueryFinished = UserAutoConstructionObject.m_queryFinished;
            if (mQueryFinished != null)
            {
                mQueryFinished.Invoke(db, id);
            }
        }

        internal static void JointQueryFailed(OpenDatabase db, ObjectId id)
        {
            var mQueryFailed = UserAutoConstructionObject.m_queryFailed;
            if (mQueryFailed != null)
            {
                mQueryFailed.Invoke(db, id);
            }
        }

        internal static void JointDesignParametersUpdated(OpenDatabase db, ObjectId id)
        {
            var mDesignParametersUpdated = UserAutoConstructionObject.m_designParametersUpdated;
            if (mDesignParametersUpdated != null)
            {
                mDesignParametersUpdated.Invoke(db, id);
            }
        }
    }
}
