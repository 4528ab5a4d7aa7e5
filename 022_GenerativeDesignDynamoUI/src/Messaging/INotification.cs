namespace GenerativeDesign.Dynamo.UI.Messaging
{
    /// <summary>
    /// A message sent through the notification service; handlers subscribe to its exact type.
    /// </summary>
    public interface INotification
    {
    }
}
