/*
 * Asks the host to create a 3D view with the given name in a Revit file. The arguments are the
 * Revit file, the view name, then options whose only use here is the progress setting.
 */
using System;
using System.Collections.Generic;

namespace ATFRevitBroker.Commands
{
    [CancellableCommand]
    internal class Create3dViewHostCommand
        : HostCommand
    {
        private readonly string m_ViewName;

        public Create3dViewHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 2 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name and view name were expected." );

            ExtractRevitFileName( Args[ 0 ] );

            m_ViewName = Args[ 1 ];
            // A view name that is empty or only whitespace is rejected before the options are
            // read.
            if ( string.IsNullOrWhiteSpace( args[ 1 ] ) )
                throw new ArgumentException( "View name is empty.", nameof( Args ) );

            var dict = ProcessOptionalArguments( Args, startIndex: 2 );
            ExtractProgress( dict );
        }

        public override void ExecuteCommand()
        {
            RceProxy.Create3DView( RevitFileName, m_ViewName );
        }
    }
}
