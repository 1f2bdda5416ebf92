// Stands in for Plugin.FirebaseAnalytics.CrossFirebaseAnalytics.
namespace Plugin.FirebaseAnalytics
{
    public static class CrossFirebaseAnalytics
    {
        public static FirebaseAnalyticsImplementation Current { get; } = new FirebaseAnalyticsImplementation();
    }
}
