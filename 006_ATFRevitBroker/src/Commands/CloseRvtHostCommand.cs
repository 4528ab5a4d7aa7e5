/*
 * Asks the host to close an open Revit file, printing the file name without its folder before and
 * after the call. Exactly one argument, the Revit file name, is accepted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    internal sealed class CloseRvtHostCommand
        : HostCommand
    {
        public CloseRvtHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count != 1 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name was expected." );

            ExtractRevitFileName( Args[ 0 ] );
        }

        public override void ExecuteCommand()
        {
            Console.WriteLine( "Closing " + Path.GetFileName( RevitFileName ) + "..." );
            // The "Closed" line is printed only if this call returns without throwing; a host
            // fault propagates to Program.
            RceProxy.CloseRevitFile( RevitFileName );
            Console.WriteLine( "Closed " + Path.GetFileName( RevitFileName ) + "." );
        }
    }
}
