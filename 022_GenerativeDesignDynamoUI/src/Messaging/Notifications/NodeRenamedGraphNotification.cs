/*
 * Reports a node's new name by its id, with both values set only through the constructor. Equality
 * ignores case under invariant-culture rules for both values, so "Node" and "NODE" match.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct NodeRenamedGraphNotification : INotification, IEquatable<NodeRenamedGraphNotification>
    {
        public string Id { get; private set; }
        public string Name { get; private set; }

        public NodeRenamedGraphNotification(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public bool Equals(NodeRenamedGraphNotification other)
        {
            return Id.Equals(other.Id, StringComparison.InvariantCultureIgnoreCase)
                && Name.Equals(other.Name, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
