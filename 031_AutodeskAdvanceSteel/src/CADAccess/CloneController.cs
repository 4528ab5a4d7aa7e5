/*
 * Owns one native clone controller for the life of this wrapper. The constructor builds it in an
 * 8-byte block from Module1.@new, and Dispose destructs it and frees that block. The pointer is
 * then nulled, so a later disposal does nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace Autodesk.AdvanceSteel.CADAccess
{
    public partial class CloneController : IDisposable
    {
        private unsafe ASObjectsAPI.CloneController* m_pCloneController;

        public unsafe CloneController()
        {
            // If the native constructor throws, flag stays false and the finally block returns the
            // block with the same size, so the exception leaves without leaking it. If the
            // allocation yields null, the field is simply left null.
            var ptr = (ASObjectsAPI.CloneController*)Module1.@new(8ul);
            var flag = false;
            ASObjectsAPI.CloneController* result;
            try
            {
                if (ptr != null)
                {
                    result = Module1.CloneController_CloneController(ptr);
                    flag = true;
                }
                else
                {
                    result = null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    Module1.delete((void*)ptr, 8ul);
                }
            }
            m_pCloneController = result;
            GC.KeepAlive(this);
        }

        private unsafe void ProcessDisposing()
        {
            ASObjectsAPI.CloneController* ptr;
            // Destructs the object before freeing its block, with the same 8-byte size used for
            // the allocation. Clearing the field makes a second Dispose a no-op.
            var ptr2 = m_pCloneController;
            if (ptr2 != null)
            {
                ptr = ptr2;
                Module1.CloneController_CloneController_destruct(ptr);
                Module1.delete((void*)ptr, 8ul);
                m_pCloneController = null;
            }
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                ProcessDisposing();
            }
            else
            {
                ProcessDisposing();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
