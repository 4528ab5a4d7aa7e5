/*
 * Asks the host to save a Revit file under a new .rvt name, printing the short file names before
 * and after. Exactly two arguments are accepted, so no options are supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    internal sealed class SaveRvtHostCommand
        : HostCommand
    {
        public SaveRvtHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count != 2 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name and output file name were expected." );

            ExtractRevitFileName( Args[ 0 ] );

            ExtractOutputFileName( Args[ 1 ], ".rvt" );
        }

        public override void ExecuteCommand()
        {
            Console.WriteLine( "Opening " + Path.GetFileName( RevitFileName ) + "..." );
            // The "Saved to" line is printed only after the host call returns without throwing.
            RceProxy.SaveRevitFile( RevitFileName, OutputFileName );
            Console.WriteLine( "Saved to " + Path.GetFileName( OutputFileName ) + "." );
        }
    }
}
