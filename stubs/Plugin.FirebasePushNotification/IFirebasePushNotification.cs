// Stands in for Plugin.FirebasePushNotification.IFirebasePushNotification.
namespace Plugin.FirebasePushNotification
{
    /// <summary>
    /// Unlike the plug-in's, this lacks UnsubscribeAll and OnNotificationError.
    /// </summary>
    public interface IFirebasePushNotification
    {
        string Token { get; }

        string[] SubscribedTopics { get; }

        void Subscribe(string topic);

        void Unsubscribe(string topic);

        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        event FirebasePushNotificationDataEventHandler OnNotificationDeleted;
    }
}
