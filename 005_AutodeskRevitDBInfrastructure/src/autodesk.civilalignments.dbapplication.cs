/*
 * Remembers one element id per document for the current session, and Get returns
 * ElementId.InvalidElementId for a document that never had one set.
 */
using Autodesk.Revit.DB.Infrastructure.Properties;

namespace Autodesk.Revit.DB.Infrastructure
{
    internal static class InSessionDefaultType
    {
        internal static System.Collections.Generic.Dictionary<Document, ElementId> s_InSessionDefaultTypes =
            new System.Collections.Generic.Dictionary<Document, ElementId>();

        internal static void Set(Document doc, ElementId id)
        {
            // Removing first lets Set overwrite an existing entry, because Add alone throws on a
            // duplicate key.
            s_InSessionDefaultTypes.Remove(doc);
            s_InSessionDefaultTypes.Add(doc, id);
        }

        internal static ElementId Get(Document doc)
        {
            if (s_InSessionDefaultTypes.ContainsKey(doc))
            {
                return s_InSessionDefaultTypes[doc];
            }

            return ElementId.InvalidElementId;
        }
    }
}
