/*
 * Captures statistics for one 3D view of a Revit file and writes them to an XML file. The
 * arguments are the Revit file, the output file and a view id, followed by options used only for
 * progress.
 */
using System;
using System.Collections.Generic;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    [CancellableCommand]
    internal class ViewInfoHostCommand
        : HostCommand
    {
        public ViewInfoHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 3 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name, xml file name, and viewId were expected." );

            ExtractRevitFileName( Args[ 0 ] );

            ExtractOutputFileName( Args[ 1 ], ".xml" );

            m_ViewId = ExtractViewId( Args[ 2 ] );
            // The parsed view id must not be blank; otherwise the command stops before the options
            // are read.
            if ( string.IsNullOrWhiteSpace( m_ViewId ) )
                throw new ArgumentException( "ViewId is empty.", nameof( Args ) );

            var dict = ProcessOptionalArguments( Args, startIndex: 3 );
            ExtractProgress( dict );
        }

        public override void ExecuteCommand()
        {
            var stats = RceProxy.CaptureViewInfo( RevitFileName, m_ViewId );
            XmlStringSerializer.WriteToFile( stats, OutputFileName );
        }
    }
}
