/*
 * Asks for the graph to run; it holds no data, so every instance equals every other.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct RequestGraphExecutionNotification : INotification, IEquatable<RequestGraphExecutionNotification>
    {
        public bool Equals(RequestGraphExecutionNotification other)
        {
            return true;
        }
    }
}
