/*
 * Owns a native tree-node data pointer for its lifetime. A new native node is created through
 * Module1 and wrapped, the raw pointer is exposed for native calls, and disposal releases it
 * through ReleaseNative.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.BuildingStructure
{
    public partial class BuildingStructureTreeObjectData : IDisposable
    {
        /// <summary>
        /// Wraps whatever pointer Module1 returns, without a null check.
        /// </summary>
        public static unsafe global::Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureTreeObjectData CreateNewNode()
        {
            return new global::Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureTreeObjectData(Module1.CreateNativeTreeObjectData());
        }

        internal unsafe BuildingStructureTreeObjectData(global::ASObjectsAPI.BuildingStructureTreeObjectData* pTrueObj)
        {
            this.m_pTrueObj = pTrueObj;
        }

        /// <summary>
        /// Returns the raw pointer without GC.KeepAlive, so callers must keep this wrapper
        /// reachable while they use the pointer.
        /// </summary>
        public unsafe global::ASObjectsAPI.BuildingStructureTreeObjectData* getAstTreeNode()
        {
            return this.m_pTrueObj;
        }

        private void ReleaseManaged()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Both paths end in ReleaseNative: true reaches it through ReleaseManaged, while false
        /// calls it directly.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            bool disposing = A_0;
            if (disposing)
            {
                this.ReleaseManaged();
            }
            else
            {
                this.ReleaseNative();
            }
        }

        /// <summary>
        /// Runs Dispose(true), then calls GC.SuppressFinalize so the garbage collector no longer
        /// finalizes this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe global::ASObjectsAPI.BuildingStructureTreeObjectData* m_pTrueObj;
    }
}
