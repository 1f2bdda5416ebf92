// Stands in for Plugin.Messaging.CrossMessaging.
namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new MessagingImplementation();
    }
}
