using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Runtime.CompilerServices;

namespace ATFRevitProducerTranslator
{
    public partial class ATFPTranslator : IDisposable
    {
        private Application m_hApplication = null;
        private unsafe ATFTranslationEventListener* m_pTranslationEventListener = null;

        /// <summary>
        /// The listener is torn down natively first and then freed. The pointer is nulled
        /// afterwards, so a second call does nothing.
        /// </summary>
        private unsafe void __DisposeTranslationEventListener ( )
        {
            ATFTranslationEventListener* listener = this.m_pTranslationEventListener;
            if ( null != listener )
            {
                NativeModule.DestroyTranslationEventListener ( listener );
                NativeModule.delete ( listener, 16 );
            }
            this.m_pTranslationEventListener = null;
        }

        /// <summary>
        /// The view export handler is removed before the listener is freed, so the listener is gone
        /// only once no further event can arrive through this handler.
        /// </summary>
        private void __UnregisterViewEvents ( )
        {
            this.m_hApplication.ViewsExportedByContext -= new EventHandler<ViewsExportedByContextEventArgs> ( this.OnViewsExportedByContext );
            this.__DisposeTranslationEventListener ();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ( [MarshalAs(UnmanagedType.U1)] bool disposing )
        {
            // Only on explicit disposal is the managed application object touched. The finalizer
            // path frees just the native listener.
            if ( disposing )
            {
                this.__UnregisterViewEvents ();
            }
            else
            {
                this.__DisposeTranslationEventListener ();
            }
        }

        public void Dispose ( )
        {
            this.Dispose ( true );
            GC.SuppressFinalize ( this );
        }
    }
}
