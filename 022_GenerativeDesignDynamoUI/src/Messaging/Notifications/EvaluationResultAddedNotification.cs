/*
 * Carries a validation result that has just been added. The factory wraps a node-level result
 * built from a status, an id and a name, and equality compares the wrapped results, so two
 * notifications with no result are equal.
 */
using GenerativeDesign.Dynamo.Interfaces.Validation;
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging.Notifications
{
    public struct EvaluationResultAddedNotification : INotification, IEquatable<EvaluationResultAddedNotification>
    {
        public IEvaluationResult Result { get; set; }

        public EvaluationResultAddedNotification(IEvaluationResult result)
        {
            Result = result;
        }

        public static EvaluationResultAddedNotification ByNodeEvaluationResult(PropertyEnum status, string id, string name)
        {
            var result = new NodeEvaluationResult(status, id, name);
            return new EvaluationResultAddedNotification(result);
        }

        public bool Equals(EvaluationResultAddedNotification other)
        {
            return Result?.Equals(other.Result) ?? other.Result == null;
        }
    }
}
