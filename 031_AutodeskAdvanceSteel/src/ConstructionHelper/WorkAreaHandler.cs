using System;

using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.ConstructionHelper
{
    public abstract partial class WorkAreaHandler : IDisposable
    {
        /// <summary>
        /// Native intermediary pointer, handed out by GetAreaHandlerCPP without transferring
        /// ownership.
        /// </summary>
        unsafe private WorkAreaHandlerCPP* m_pIntermediary;

        ///this is here to implement the functionality of the
        ///destructor, kept for our internal use only
        unsafe private void destroyManagedMembers()
        {
            releaseUnManagedMembers();
        }

        /// <summary>
        /// extents and nLOD are given by the caller of Refresh; every subclass must implement it.
        /// </summary>
        public abstract void Refresh(double[] extents, int nLOD);

        public abstract void Deactivate();

        /// <summary>
        /// The pointer is valid only until this handler is disposed.
        /// </summary>
        unsafe public WorkAreaHandlerCPP* GetAreaHandlerCPP()
        {
            return m_pIntermediary;
        }

        ///Support for dispose and finalization
        [HandleProcessCorruptedStateExceptions]
        unsafe protected virtual void Dispose(bool isManual)
        {
            // Both paths end in releaseUnManagedMembers, so the native intermediary is freed on
            // explicit dispose and on finalization.
            if (isManual)
            {
                ///Client wants to dispose explicitly
                /// Reclaim the managed memory

                destroyManagedMembers();
            }
            else
            {
                ///Called from GC. Can't reclaim the managed memory, since it might be already
                /// Reclaimed. Only dispose internally manager resources
                releaseUnManagedMembers();
            }
        }

        ///Called explicitly. Must be called for st static method Dll unload
        public void Dispose()
        {
            // Finalization is suppressed after the explicit release so it cannot run twice.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
