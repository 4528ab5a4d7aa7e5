/*
 * Lists a Revit file's 3D views through the host and writes the returned id/name pairs to an XML
 * file. The first two arguments are the Revit file and the output file. Options from the third
 * argument onward are used only for the progress setting.
 */
using System;
using System.Collections.Generic;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    /// <summary>
    /// Get the list of available 3D views
    /// </summary>
    [CancellableCommand]
    internal sealed class Available3DViewsCommand
        : HostCommand
    {
        public Available3DViewsCommand( List<string> args )
            : base( args )
        {
            // Fewer than two arguments is rejected before either file name is examined.
            if ( Args.Count < 2 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name and output file name were expected." );

            ExtractRevitFileName( Args[ 0 ] );

            ExtractOutputFileName( Args[ 1 ], ".xml" );

            var dict = ProcessOptionalArguments( Args, startIndex: 2 );
            ExtractProgress( dict );
        }

        public override void ExecuteCommand()
        {
            var idWithNames = RceProxy.Available3DViews( RevitFileName );
            XmlStringSerializer.WriteToFile( idWithNames, OutputFileName );
        }
    }
}
