/*
 * Signals whether the graph is set to run manually; two notifications are equal when they carry
 * the same flag.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct GraphManualRunNotification : INotification, IEquatable<GraphManualRunNotification>
    {
        public bool IsManualRun { get; }

        public GraphManualRunNotification(bool isManualRun)
        {
            IsManualRun = isManualRun;
        }

        public bool Equals(GraphManualRunNotification other)
        {
            return IsManualRun.Equals(other.IsManualRun);
        }
    }
}
