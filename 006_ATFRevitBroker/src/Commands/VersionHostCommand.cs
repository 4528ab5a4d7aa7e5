/*
 * Prints the host version. When a file name is given as the first argument, it also writes the
 * host's Revit version info to that XML file. The class is marked HostNotRequired.
 */
using System.Collections.Generic;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    [HostNotRequired]
    internal sealed class VersionHostCommand
        : HostCommand
    {
        public VersionHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count > 0 )
                ExtractOutputFileName( Args[ 0 ], ".xml" );
        }

        public override void ExecuteCommand()
        {
            System.Console.WriteLine( RceProxy.GetHostVersion() );
            // The XML is written only when an output file name was set from the arguments.
            if ( OutputFileName != null )
            {
                var info = RceProxy.GetRevitVersions();
                XmlStringSerializer.WriteToFile( info, OutputFileName );
            }
        }
    }
}
