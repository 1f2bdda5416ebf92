// Stands in for Firebase analytics: nothing is kept or sent.
namespace Plugin.FirebaseAnalytics
{
    public class FirebaseAnalyticsImplementation
    {
        public void SetCurrentScreen(string screenName, string screenClass) { }

        public void SetUserId(string userId) { }
    }
}
