/*
 * Updates an existing .rvt file from an .atfz or .atfx file through the host. It follows
 * CreateRvtHostCommand, except that the target must already exist and there are no Template or
 * Metric options. Only Guid and DirectShapeCreationMode are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    [CancellableCommand]
    internal class UpdateRvtHostCommand
        : HostCommand
    {
        private readonly DirectShapeCreationMode m_DirectShapeCreationMode = DirectShapeCreationMode.DirectShapeImportInPlace;
        private readonly string m_AtfzFileName;
        private readonly Guid m_DirectShapesMarker;

        public UpdateRvtHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 2 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Rvt and Atf(z) file names are expected." );

            ExtractOutputFileName( Args[ 0 ], ".rvt" );
            // This is the reverse of the create command's check: a missing .rvt is an error, and
            // its message is just the file name.
            if ( !File.Exists( OutputFileName ) )
                throw new FileNotFoundException( OutputFileName );

            m_AtfzFileName = Args[ 1 ];
            var expectedExtensions = new HashSet<string>( comparer: StringComparer.OrdinalIgnoreCase ) { ".atfz", ".atfx" };
            ValidateFileNameExtension( m_AtfzFileName, expectedExtensions );
            if ( !File.Exists( m_AtfzFileName ) )
                throw new FileNotFoundException( "Cannot find '" + m_AtfzFileName + "'." );

            var dict = ProcessOptionalArguments( Args, startIndex: 2 );
            // An unparsable Guid is skipped without error, and the marker keeps the default Guid
            // value.
            if ( dict.TryGetValue( key: "Guid", out var markerGuid ) )
                Guid.TryParse( markerGuid, out m_DirectShapesMarker );
            // Uses the same mapping as CreateRvtHostCommand. "0" means Unknown, and "1" or no
            // option means import in place. "2" throws NotImplementedException, and anything else
            // throws ArgumentOutOfRangeException.
            if ( dict.TryGetValue( key: "DirectShapeCreationMode", out var directShapeCreationMode ) )
                switch ( directShapeCreationMode )
                {
                    case "0":
                        m_DirectShapeCreationMode = DirectShapeCreationMode.Unknown;
                        break;

                    case "1":
                        m_DirectShapeCreationMode = DirectShapeCreationMode.DirectShapeImportInPlace;
                        break;

                    case "2":
                        // Direct Shapes don't get properly updated with this option - at least not up to and including Revit 2021:
                        throw new NotImplementedException( "DirectShapeCreationMode = " + directShapeCreationMode );

                    default:
                        throw new ArgumentOutOfRangeException( "DirectShapeCreationMode = " + directShapeCreationMode );
                }
        }

        public override void ExecuteCommand()
        {
            // Here OutputFileName names the existing file to update, not a new file.
            RceProxy.UpdateRvtFile( OutputFileName, m_AtfzFileName, m_DirectShapeCreationMode, m_DirectShapesMarker );
        }
    }
}
