/*
 * Tells subscribers whether the graph needs to be evaluated again, with the flag fixed at
 * construction and equality decided by that flag alone.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct GraphNeedsEvaluationNotification : INotification, IEquatable<GraphNeedsEvaluationNotification>
    {
        public bool NeedEvaluation { get; }

        public GraphNeedsEvaluationNotification(bool needsEvaluation)
        {
            NeedEvaluation = needsEvaluation;
        }

        public bool Equals(GraphNeedsEvaluationNotification other)
        {
            return NeedEvaluation.Equals(other.NeedEvaluation);
        }
    }
}
