// Stands in for Plugin.FirebasePushNotification.CrossFirebasePushNotification.
namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        /// <summary>Typed as the stand-in, so the host reaches its Raise methods directly.</summary>
        public static FirebasePushNotificationImplementation Current { get; } = new FirebasePushNotificationImplementation();
    }
}
