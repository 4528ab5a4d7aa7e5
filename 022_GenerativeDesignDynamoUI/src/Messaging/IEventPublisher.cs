/*
 * Contract for publishing events of any type and for subscribing or unsubscribing actions keyed by
 * that type.
 */
using System;

namespace GenerativeDesign.Dynamo.UI.Messaging
{
    public interface IEventPublisher
    {
        void Publish<TEvent>(TEvent sampleEvent);

        void Subscribe<TEvent>(Action<TEvent> action);

        void Unsubscribe<TEvent>(Action<TEvent> action);
    }
}
