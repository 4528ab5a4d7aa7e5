/*
 * Announces that the node with the given id was removed from the graph; equality compares ids with
 * ordinal, case-sensitive matching.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct NodeRemovedFromGraphNotification : INotification, IEquatable<NodeRemovedFromGraphNotification>
    {
        public string Id { get; set; }

        public NodeRemovedFromGraphNotification(string id)
        {
            Id = id;
        }

        public bool Equals(NodeRemovedFromGraphNotification other)
        {
            return Id.Equals(other.Id);
        }
    }
}
