/*
 * Contract for sending INotification values and for subscribing or unsubscribing actions per
 * notification type; GraphEvaluationPublisher uses only Send.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging
{
    public interface INotificationService
    {
        void Send<T>(T notification) where T : INotification;

        void Subscribe<T>(Action<T> action) where T : INotification;

        void Unsubscribe<T>(Action<T> action) where T : INotification;
    }
}
