/*
 * Shares the RevitHelper given at construction with every visitor subclass.
 */
namespace AXMImporterWrapper.WSMVisitor
{
    public class WSMVisitorBase
    {
        protected RevitHelper RevitHelper;

        public WSMVisitorBase(RevitHelper revitHelper)
        {
            RevitHelper = revitHelper;
        }
    }
}
