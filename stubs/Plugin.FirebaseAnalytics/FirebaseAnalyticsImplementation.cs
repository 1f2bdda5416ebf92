// Stands in for Firebase analytics: the screen and user are kept here and nothing is sent.
namespace Plugin.FirebaseAnalytics
{
    public class FirebaseAnalyticsImplementation
    {
        public string CurrentScreenName { get; private set; }

        public string CurrentScreenClass { get; private set; }

        public string UserId { get; private set; }

        public void SetCurrentScreen(string screenName, string screenClass)
        {
            CurrentScreenName = screenName;
            CurrentScreenClass = screenClass;
        }

        public void SetUserId(string userId) => UserId = userId;
    }
}
