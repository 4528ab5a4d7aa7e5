/*
 * Runs one translation at a time by letting a native listener receive the views the host exports.
 * The constructor subscribes to the application's ViewsExportedByContext event. Translate builds a
 * listener for the arguments' target type and output path, stores it in
 * m_pTranslationEventListener, starts the export and destroys the listener again. The event
 * handler forwards views only while that field is set, so the field is the state both sides share.
 */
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
        /// <summary>
        /// Kept so that Dispose can unsubscribe from its event.
        /// </summary>
        private Application m_hApplication = null;
        private unsafe ATFTranslationEventListener* m_pTranslationEventListener = null;

        /// <summary>
        /// Hooks the application's view export event; a translation's listener receives the views
        /// that the host exports for it.
        /// </summary>
        public ATFPTranslator ( Application hApplication )
        {
            if ( null == hApplication )
                throw new ArgumentNullException ( "hApplication" );
            this.m_hApplication = hApplication;
            this.m_hApplication.ViewsExportedByContext += new EventHandler<ViewsExportedByContextEventArgs> ( this.OnViewsExportedByContext );
        }

        ~ATFPTranslator ( )
        {
            this.Dispose ( false );
        }

        /// <summary>
        /// Has the host export the arguments' view by context; the native translator for the output
        /// path's type writes what the view shows. True once the view reached the translator.
        /// </summary>
        public unsafe bool Translate ( ATFPTranslationArguments hArguments )
        {
            if ( null == hArguments )
                throw new ArgumentNullException ( "hArguments" );
            using ( msclr.interop.marshal_context context = new msclr.interop.marshal_context () )
            {
                char* pOutputPath = null;
                // Copies the path into an unmanaged UTF-16 buffer owned by the context. The buffer
                // is freed when the using block ends, after the finally has destroyed the listener
                // that was given it.
                context._clean_up_list.AddLast ( new msclr.interop.UnicodeStringMarshaler ( &pOutputPath, hArguments.OutputPath ) );
                // Frees any listener left from an earlier call, so each translator holds at most
                // one.
                this.__DisposeTranslationEventListener ();
                // The listener occupies 16 native bytes, built in place by Construct and freed
                // later with the same size.
                ATFTranslationEventListener* listener = (ATFTranslationEventListener*)NativeModule.@new ( 16 );
                ATFTranslationEventListener.Construct ( listener, hArguments.OutputTargetType, pOutputPath );
                this.m_pTranslationEventListener = listener;
                try
                {
                    hArguments.Document.ExportByContext ( new ElementId[] { hArguments.ViewId } );
                    // Read before the finally runs, because the listener is destroyed there.
                    return ATFTranslationEventListener.HasTranslated ( listener );
                }
                finally
                {
                    // Views exported after this translation reach no listener of this translator.
                    this.__DisposeTranslationEventListener ();
                }
            }
        }

        private unsafe void OnViewsExportedByContext ( object sender, ViewsExportedByContextEventArgs e )
        {
            ATFTranslationEventListener* listener = this.m_pTranslationEventListener;
            if ( null != listener )
                ATFTranslationEventListener.OnViewsExported ( listener, e.Document, e.GetExportedViewIds () );
        }

        private unsafe void __DisposeTranslationEventListener ( )
        {
            ATFTranslationEventListener* listener = this.m_pTranslationEventListener;
            if ( null != listener )
            {
                NativeModule.DestroyTranslationEventListener ( listener );
                // Destroy runs before delete, and the field is nulled afterwards, so a second call
                // does nothing.
                NativeModule.delete ( listener, 16 );
            }
            this.m_pTranslationEventListener = null;
        }

        private void __UnregisterViewEvents ( )
        {
            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in the constructor.
            this.m_hApplication.ViewsExportedByContext -= new EventHandler<ViewsExportedByContextEventArgs> ( this.OnViewsExportedByContext );
            this.__DisposeTranslationEventListener ();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ( [MarshalAs(UnmanagedType.U1)] bool disposing )
        {
            // The finalizer path frees only native memory and leaves the Application alone, since
            // a finalizer should not touch other managed objects.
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
