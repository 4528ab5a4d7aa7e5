/*
 * Fetches translation info for a Revit file from the host and writes it to XML. When the Expanded
 * option is given, the Snapshot and ModelingSettings strings are first replaced by their
 * Base64-decoded UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    [CancellableCommand]
    internal class GetTranslationInfoCommand
        : HostCommand
    {
        private readonly bool m_NeedExpanded;

        public GetTranslationInfoCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 2 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name and output file name were expected." );

            ExtractRevitFileName( Args[ 0 ] );

            ExtractOutputFileName( Args[ 1 ], ".xml" );

            var dict = ProcessOptionalArguments( Args, startIndex: 2 );
            // Only the presence of the option matters; its value is ignored.
            if ( dict.TryGetValue( key: "Expanded", out _ ) )
                m_NeedExpanded = true;
        }

        public override void ExecuteCommand()
        {
            var info = RceProxy.ExtractTranslationInfo( RevitFileName );
            if ( m_NeedExpanded )
            {
                info.Snapshot = ExpandBase64( info.Snapshot );
                info.ModelingSettings = ExpandBase64( info.ModelingSettings );
            }
            XmlStringSerializer.WriteToFile( info, OutputFileName );
        }

        /// <summary>
        /// Decodes Base64 into UTF-8 text, so "aGk=" becomes "hi". Input that is not valid Base64,
        /// or null, hits the catch and is returned unchanged.
        /// </summary>
        private static string ExpandBase64( string str )
        {
            try
            {
                var bytes = Convert.FromBase64String( str );
                return Encoding.UTF8.GetString( bytes );
            }
            catch
            {
                return str;
            }
        }
    }
}
