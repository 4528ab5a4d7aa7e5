/*
 * Holds a native body recipe pointer, exposes it raw through Native, and runs ProcessDisposing on
 * disposal.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace Autodesk.AdvanceSteel.Modelling
{
    internal partial class BodyRecipe : IBodyRecipe, IDisposable
    {
        private unsafe ASBodyRecipe.BodyRecipe* m_pNative;

        public unsafe ASBodyRecipe.BodyRecipe* Native
        {
            get
            {
                return m_pNative;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // Both branches call ProcessDisposing, so explicit disposal and finalization do the
            // same work. Dispose() then suppresses finalization, so the finalizer does not repeat
            // it.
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
