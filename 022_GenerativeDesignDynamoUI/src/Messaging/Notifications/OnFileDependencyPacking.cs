/*
 * Carries a single flag about file dependency packing; equality compares that flag, which can
 * still change after construction.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct OnFileDependencyPacking : INotification, IEquatable<OnFileDependencyPacking>
    {
        public bool Value { get; set; }

        public OnFileDependencyPacking(bool value)
        {
            Value = value;
        }

        public bool Equals(OnFileDependencyPacking other)
        {
            return Value.Equals(other.Value);
        }
    }
}
