/*
 * Builds a new .rvt file from an .atfz or .atfx file through the host. The constructor checks that
 * the output does not exist yet and that the source file, and any template, does exist. It then
 * reads the Template, Metric, DirectShapeCreationMode and Guid options. ExecuteCommand passes all
 * of these to the host in one call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    internal class CreateRvtHostCommand
        : HostCommand
    {
        private readonly string m_AtfzFileName;
        private readonly string m_TemplateFileName;
        private readonly bool m_UseMetricUnits;
        /// <summary>
        /// Import in place is used unless a DirectShapeCreationMode option overrides it.
        /// </summary>
        private readonly DirectShapeCreationMode m_DirectShapeCreationMode = DirectShapeCreationMode.DirectShapeImportInPlace;
        /// <summary>
        /// Stays at the default Guid value when no Guid option is given or its value does not
        /// parse.
        /// </summary>
        private readonly Guid m_DirectShapesMarker;

        public CreateRvtHostCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 2 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Rvt and Atf(z) file names are expected." );

            ExtractOutputFileName( Args[ 0 ], ".rvt" );
            // An existing output file stops the command here. UpdateRvtHostCommand is the one that
            // requires the .rvt to exist already.
            if ( File.Exists( OutputFileName ) )
                throw new NotImplementedException( "Cannot update '" + OutputFileName + "'." );

            m_AtfzFileName = Args[ 1 ];
            var expectedExtensions = new HashSet<string>( comparer: StringComparer.OrdinalIgnoreCase ) { ".atfz", ".atfx" };
            ValidateFileNameExtension( m_AtfzFileName, expectedExtensions );
            if ( !File.Exists( m_AtfzFileName ) )
                throw new FileNotFoundException( "Cannot find '" + m_AtfzFileName + "'." );

            var dict = ProcessOptionalArguments( Args, startIndex: 2 );

            // The template is optional. When it is absent, m_TemplateFileName stays null and is
            // passed to the host as null.
            if ( dict.TryGetValue( key: "Template", out m_TemplateFileName ) )
            {
                var expectedTemplateExtensions = new HashSet<string>( comparer: StringComparer.OrdinalIgnoreCase ) { ".rte" };
                ValidateFileNameExtension( m_TemplateFileName, expectedTemplateExtensions );
                if ( !File.Exists( m_TemplateFileName ) )
                    throw new FileNotFoundException( "Cannot find Revit template '" + m_TemplateFileName + "'." );
            }

            // The mere presence of Metric turns metric units on unless its value is False or 0,
            // compared ignoring case. So "yes" and "true" both mean metric, while "FALSE" turns it
            // off.
            if ( dict.TryGetValue( key: "Metric", out var useMetricUnitsKeyValueStr ) )
            {
                m_UseMetricUnits = true;
                if ( string.Equals( useMetricUnitsKeyValueStr, "False", comparisonType: StringComparison.OrdinalIgnoreCase )
                     || string.Equals( useMetricUnitsKeyValueStr, "0", comparisonType: StringComparison.OrdinalIgnoreCase ) )
                    m_UseMetricUnits = false;
            }

            // "0" and "1" set the mode, "2" is refused with NotImplementedException, and any other
            // text gets ArgumentOutOfRangeException. Matching is exact, so " 1" with a space
            // fails.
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

            // A malformed Guid is ignored without error instead of stopping the command.
            if ( dict.TryGetValue( key: "Guid", out var markerGuid ) )
                Guid.TryParse( markerGuid, out m_DirectShapesMarker );
        }

        public override void ExecuteCommand()
        {
            RceProxy.CreateRvtFile( OutputFileName, m_AtfzFileName, m_TemplateFileName, m_UseMetricUnits, m_DirectShapeCreationMode, m_DirectShapesMarker
            );
        }
    }
}
