/*
 * Sets the categories excluded from one view of a Revit file. It reads an XML-serialized int array
 * from the file named by the second argument. That array goes to the host together with the Revit
 * file name and the view id taken from the third argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ATFRevitWCFInterface;

namespace ATFRevitBroker.Commands
{
    [CancellableCommand]
    internal sealed class ExcludeCategoriesCommand
        : HostCommand
    {
        private int[] m_excludedCategories;

        public ExcludeCategoriesCommand( List<string> args )
            : base( args )
        {
            if ( Args.Count < 3 )
                throw new ArgumentOutOfRangeException( nameof( Args ), message: "Revit file name, input.xml, and viewId were expected." );

            ExtractRevitFileName( Args[ 0 ] );

            string dataFileName = Args[ 1 ];
            if ( !System.IO.File.Exists( dataFileName ) )
                throw new System.IO.FileNotFoundException( "Cannot find file '" + dataFileName + "'." );
            // Reading and deserializing the category list happen in the constructor, before
            // ExecuteCommand contacts the host.
            string dataText = System.IO.File.ReadAllText( dataFileName );
            m_excludedCategories = XmlStringSerializer.FromXmlString<int[]>( dataText );

            // m_ViewId is a HostCommand field; it is set here and read by ExecuteCommand.
            m_ViewId = ExtractViewId( Args[ 2 ] );

            var dict = ProcessOptionalArguments( Args, startIndex: 3 );
            ExtractProgress( dict );
        }

        public override void ExecuteCommand()
        {
            RceProxy.SetExcludedCategories( RevitFileName, m_excludedCategories, m_ViewId );
        }
    }
}
