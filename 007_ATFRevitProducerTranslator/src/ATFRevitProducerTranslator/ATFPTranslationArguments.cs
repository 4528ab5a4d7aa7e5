/*
 * Gathers a Revit document, an output path and either a view id or a set of export options into
 * one object that the translate methods read. The private constructor checks the document and path
 * and stores the target type derived from the path. Each public constructor chains to it and adds
 * its view source; if that fails, it clears the fields through Dispose and rethrows. Other
 * settings are set afterwards through properties whose setters check them against the target type.
 * After Dispose, OutputTargetType and ViewId throw InvalidOperationException, while the other
 * getters return null.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;

namespace ATFRevitProducerTranslator
{
    /// <summary>
    /// Boxes all possible argumentation into one class to which instances
    /// are passed to the batch of translate-methods...
    /// </summary>
    public class ATFPTranslationArguments : IDisposable
    {
        /// <summary>
        /// Set only by the private constructor and cleared only by Dispose, since no setter exists.
        /// </summary>
        private Document m_hDocument = null;
        private string m_hOutName = null;

        //
        //  Simple names that identify a unique target-type,
        //  e.g. `STL' for the StL-exporter
        //
        private Enum m_hTargetType = null;

        /// <summary>
        /// Set only by the options constructor; its ViewId is the fallback when m_hViewId is null.
        /// </summary>
        private ATFBaseExportOptions m_hATFBaseExportOptions = null;

        private ElementId m_hViewId = null;

        //
        //  A rather internal option used in the desktop creator
        //  for the UFCAD-export preprocesses and clusters all
        //  solids to an array of snapshot-streams, where the
        //  latter are written to the location specified by
        //  this string...
        //

        private string m_hPathToSnapshotStreamFile = null;

        //
        //  Another desktop only feature all information regarding
        //  the modeling settings is serialized and can be handed
        //  to the producer here. Either a path or a valid XML-source
        //  is accepted.
        //

        private string m_hSerializedModelingSettings = null;

        //
        //  The producer used in the desktop-product tries to snapshot
        //  each solid...
        //

        private bool m_bCreateSnapshot = false;

        private bool m_bUseInventorSpecificOptions = false;

        /// <summary>
        /// Checks run in order. A null document or a null path throws ArgumentNullException, and a
        /// path such as "  " throws ArgumentException. Only a path that passes reaches
        /// GetTranslatorForPath, whose result becomes the target type.
        /// </summary>
        private ATFPTranslationArguments(Document hDocument, string hOutName)
        {
            this.m_hDocument = hDocument;
            this.m_hOutName = hOutName;

            this.m_hTargetType = null;
            this.m_hATFBaseExportOptions = null;
            this.m_hViewId = null;
            this.m_hPathToSnapshotStreamFile = null;
            this.m_hSerializedModelingSettings = null;
            this.m_bCreateSnapshot = false;
            this.m_bUseInventorSpecificOptions = false;

            if ( null == hDocument )
                throw new ArgumentNullException ( "hDocument" );
            if ( null == hOutName )
                throw new ArgumentNullException ( "hOutName" );
            if ( String.IsNullOrWhiteSpace ( hOutName ) )
                throw new ArgumentException ( "Invalid output path" );

            this.m_hTargetType = NativeModule.GetTranslatorForPath ( hOutName );
        }

        public ATFPTranslationArguments ( Document hDocument, string hOutName, ElementId hViewId ) : this ( hDocument, hOutName )
        {
            // The chained constructor has already succeeded here; any throw in this block clears
            // the fields and is rethrown with its original stack.
            try
            {
                this.m_hViewId = hViewId;
                if ( null == hViewId )
                    throw new ArgumentNullException ( "hViewId" );
                if ( ElementId.InvalidElementId == hViewId )
                    throw new ArgumentException ( "View Id must be valid." );
                // STL and OBJ targets are refused here, so those outputs can only be built through
                // the options constructor.
                if ( TargetType.STL == this.OutputTargetType || TargetType.OBJ == this.OutputTargetType )
                    throw new InvalidOperationException ( "STL and OBJ must use the Revit-options." );
            }
            catch
            {
                this.Dispose ();
                throw;
            }
        }

        public ATFPTranslationArguments ( Document hDocument, string hOutName, ATFBaseExportOptions hATFExportOptions ) : this ( hDocument, hOutName )
        {
            try
            {
                this.m_hATFBaseExportOptions = hATFExportOptions;
                if ( null == hATFExportOptions )
                    throw new ArgumentNullException ( "hATFExportOptions" );
                // ViewId falls back to this id, so it must be neither null nor InvalidElementId.
                if ( null == hATFExportOptions.ViewId || ElementId.InvalidElementId == hATFExportOptions.ViewId )
                    throw new ArgumentException ( "View Id must be valid." );
                // Reached only after the checks pass, with the target type already set by the
                // private constructor.
                NativeModule.RemoveMeasureFactor ( this.OutputTargetType, hATFExportOptions );
            }
            catch
            {
                this.Dispose ();
                throw;
            }
        }

        private void __MemberwiseDispose ( )
        {
            this.m_hDocument = null;
            this.m_hOutName = null;
            this.m_hTargetType = null;
            this.m_hATFBaseExportOptions = null;
            this.m_hViewId = null;
            this.m_hPathToSnapshotStreamFile = null;
            this.m_hSerializedModelingSettings = null;
        }

        public Document Document
        {
            get
            {
                return this.m_hDocument;
            }
        }

        public string OutputPath
        {
            get
            {
                return this.m_hOutName;
            }
        }

        public TargetType OutputTargetType
        {
            get
            {
                // A null value here, as after Dispose, throws rather than failing in the cast.
                Enum targetType = this.m_hTargetType;
                if ( null == targetType )
                    throw new InvalidOperationException ( "Cannot access OutputTargetType" );
                return (TargetType)targetType;
            }
        }

        public ElementId ViewId
        {
            get
            {
                // With the view constructor the stored id is returned. With the options
                // constructor m_hViewId is null, so options.ViewId is returned. After Dispose both
                // are null and the getter throws.
                ElementId viewId = this.m_hViewId;
                if ( null != viewId )
                    return viewId;
                ATFBaseExportOptions options = this.m_hATFBaseExportOptions;
                if ( null != options )
                    return options.ViewId;
                throw new InvalidOperationException ( "Must have a View or options specified." );
            }
        }

        public ATFBaseExportOptions RevitExportOptions
        {
            get
            {
                return this.m_hATFBaseExportOptions;
            }
        }

        public string SnapshotStreamFileName
        {
            get
            {
                return this.m_hPathToSnapshotStreamFile;
            }
            set
            {
                // Checks run in order: blank value, then a target other than UFCAD, then a file
                // missing at the time of the call. After Dispose the second check throws from
                // OutputTargetType.
                if ( String.IsNullOrWhiteSpace ( value ) )
                    throw new ArgumentException ( "Path is not valid." );
                if ( TargetType.UFCAD != this.OutputTargetType )
                    throw new InvalidOperationException ( "Snapshot streams are incompatible with the requested output." );
                if ( !System.IO.File.Exists ( value ) )
                    throw new ArgumentException ( "File does not exist." );
                this.m_hPathToSnapshotStreamFile = value;
            }
        }

        public string SerializedModelingSettings
        {
            get
            {
                return this.m_hSerializedModelingSettings;
            }
            set
            {
                if ( String.IsNullOrWhiteSpace ( value ) )
                    throw new ArgumentException ( "Invalid modeling settings." );
                // GetFullPath serves only as a test, and it does not check that the file exists. A
                // return without a SystemException treats the value as a path; any SystemException
                // treats it as inline source.
                bool isPath;
                try
                {
                    System.IO.Path.GetFullPath ( value );
                    isPath = true;
                }
                catch ( System.SystemException )
                {
                    isPath = false;
                }
                // A path is replaced by the file's UTF-8 text, so the getter returns contents,
                // never the path. If the read throws, the exception propagates and the earlier
                // value stays.
                if ( isPath )
                    this.m_hSerializedModelingSettings = System.IO.File.ReadAllText ( value, Encoding.UTF8 );
                else
                    this.m_hSerializedModelingSettings = value;
            }
        }

        internal bool CreateSnapshot
        {
            // U1 marshals the flag as a single byte for native callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bCreateSnapshot;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bCreateSnapshot = value;
            }
        }

        internal bool UseInventorSpecificOptions
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_bUseInventorSpecificOptions;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_bUseInventorSpecificOptions = value;
            }
        }

        /// <summary>
        /// Clears the references whatever disposing is; the class has no finalizer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ( [MarshalAs(UnmanagedType.U1)] bool disposing )
        {
            this.__MemberwiseDispose ();
        }

        public void Dispose ( )
        {
            this.Dispose ( true );
            GC.SuppressFinalize ( this );
        }
    }
}
