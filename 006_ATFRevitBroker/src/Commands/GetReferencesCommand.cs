/*
 * Captures file-level statistics for a Revit file through the host and writes them to an XML file.
 * It takes the Revit file and the output file; any further arguments are not read.
 */
using System;
using System.Collections.Generic;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    internal class GetReferencesCommand
        : HostCommand
    {
        public GetReferencesCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 2 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name and output file name were expected." );

            ExtractRevitFileName( Args[ 0 ] );

            ExtractOutputFileName( Args[ 1 ], ".xml" );
        }

        public override void ExecuteCommand()
        {
            var stats = RceProxy.CaptureProjectFileInfo( RevitFileName );
            XmlStringSerializer.WriteToFile( stats, OutputFileName );
        }
    }
}
