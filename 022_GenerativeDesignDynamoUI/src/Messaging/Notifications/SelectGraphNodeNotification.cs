/*
 * Asks for the graph node with this id to be selected; equality is an ordinal, case-sensitive
 * comparison of ids.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct SelectGraphNodeNotification : INotification, IEquatable<SelectGraphNodeNotification>
    {
        public string Id { get; set; }

        public SelectGraphNodeNotification(string id)
        {
            Id = id;
        }

        public bool Equals(SelectGraphNodeNotification other)
        {
            return Id.Equals(other.Id);
        }
    }
}
