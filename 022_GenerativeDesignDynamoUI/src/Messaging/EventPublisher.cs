/*
 * Routes events by their type argument TEvent through one Rx Subject per type, created lazily on
 * first subscription. It keeps each subscriber delegate's subscription handle so that it can be
 * disposed later.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Subjects;

namespace GenerativeDesign.Dynamo.UI.Messaging
{
    public class EventPublisher : IEventPublisher
    {
        private readonly ConcurrentDictionary<Type, object> subjects;
        private readonly ConcurrentDictionary<Delegate, IDisposable> subscriptions;

        public EventPublisher()
        {
            subjects = new ConcurrentDictionary<Type, object>();
            subscriptions = new ConcurrentDictionary<Delegate, IDisposable>();

        }

        public void Subscribe<TEvent>(Action<TEvent> action)
        {
            var disposable = ((ISubject<TEvent>)subjects.GetOrAdd(typeof(TEvent), t => new Subject<TEvent>()))
                         .Subscribe(action);
            subscriptions.TryAdd(action, disposable);
        }

        public void Publish<TEvent>(TEvent sampleEvent)
        {
            object subject;
            // A subject exists only after a Subscribe for that exact TEvent, so events published
            // before then, or under a different static type, are dropped.
            if (subjects.TryGetValue(typeof(TEvent), out subject))
            {
                ((ISubject<TEvent>)subject).OnNext(sampleEvent);
            }
        }

        public void Unsubscribe<TEvent>(Action<TEvent> action)
        {
            // Removal is keyed by delegate equality, so the same method and target given to
            // Subscribe must be passed here.
            if (subscriptions.TryRemove(action, out var disposer))
            { 
                disposer.Dispose();
            }
        }
    }
}
