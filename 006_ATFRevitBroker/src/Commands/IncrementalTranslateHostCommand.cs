/*
 * Runs an incremental translation of a Revit file to a .ufcad output, using an existing .sss
 * snapshot stream file. The constructor validates the three positional arguments and reads the
 * progress, ViewId and ModelSettings options. ExecuteCommand makes a single host call and turns a
 * false result into a TranslationFailedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    [CancellableCommand]
    internal sealed class IncrementalTranslateHostCommand
        : HostCommand
    {
        private string m_SnapshotStreamFileName { get; set; }

        private string m_SerializedServiceSettingsFileName;

        public IncrementalTranslateHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 3 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name, output file name and snapshot stream file name were expected." );
            ExtractRevitFileName( Args[ 0 ] );
            // The output name is assigned directly, and only its extension is checked.
            OutputFileName = Args[ 1 ];
            var expectedExtensions = new HashSet<string>( comparer: StringComparer.OrdinalIgnoreCase ) { ".ufcad" };
            ValidateFileNameExtension( OutputFileName, expectedExtensions );
            m_SnapshotStreamFileName = Args[ 2 ];
            var expectedExtensions2 = new HashSet<string>( comparer: StringComparer.OrdinalIgnoreCase ) { ".sss" };
            ValidateFileNameExtension( m_SnapshotStreamFileName, expectedExtensions2 );
            // Unlike the output, the snapshot stream file must already exist.
            if ( !File.Exists( m_SnapshotStreamFileName ) )
                throw new FileNotFoundException( "Cannot find file '" + m_SnapshotStreamFileName + "'." );
            var dict = ProcessOptionalArguments( Args, startIndex: 3 );
            ExtractProgress( dict );
            // A missing ViewId or ModelSettings option leaves that value null, and it is passed to
            // the host as null.
            dict.TryGetValue( key: "ViewId", out m_ViewId );

            dict.TryGetValue( key: "ModelSettings", out m_SerializedServiceSettingsFileName );
        }

        public override void ExecuteCommand()
        {
            Console.WriteLine( "Translating " + Path.GetFileName( RevitFileName ) + " -> " + Path.GetFileName( OutputFileName ) );

            bool isTranslated = RceProxy.IncrementalTranslate( RevitFileName, OutputFileName, m_ViewId, m_SnapshotStreamFileName, m_SerializedServiceSettingsFileName );
            // Program's general catch reports this exception and returns its HResult as the exit
            // code.
            if ( !isTranslated )
                throw new TranslationFailedException();

            Console.WriteLine( "Translated to " + Path.GetFileName( OutputFileName ) );
        }
    }
}
