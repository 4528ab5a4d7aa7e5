using System;

namespace GenerativeDesign.Dynamo.UI.Messaging
{
    /// <summary>
    /// Notification class simple object that will leverage EventPublisher in order to publish events to the system.
    /// </summary>
    public class NotificationService : INotificationService
    {
        private readonly IEventPublisher aggregator;

        private static NotificationService instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static NotificationService Instance
        {
            // The instance is created lazily without a lock, so two threads hitting this at once
            // can each build a separate service.
            get
            {
                if (instance == null)
                {
                    instance = new NotificationService(new EventPublisher());
                }
                return instance;
            }
        }

        private NotificationService(IEventPublisher aggregator)
        {
            this.aggregator = aggregator ?? throw new ArgumentNullException(nameof(aggregator));
        }

        /// <summary>
        /// Sends the specified notification.
        /// </summary>
        /// <param name="notification">The notification.</param>
        public void Send<T>(T notification) where T : INotification
        {
            this.aggregator.Publish(notification);
        }


        /// <summary>
        /// Subscribes to the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public void Subscribe<T>(Action<T> action) where T : INotification
        {
            // A null handler is rejected here rather than failing later inside the publisher.
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            this.aggregator.Subscribe(action);
        }

        /// <summary>
        /// Unsubscribes the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public void Unsubscribe<T>(Action<T> action) where T : INotification
        {
            // Unsubscribing with null is a no-op, so callers can pass a handler that was never
            // set.
            if (action == null)
            {
                return;
            }

            this.aggregator.Unsubscribe(action);
        }
    }
}
