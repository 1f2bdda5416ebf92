// Stands in for the push service: no Firebase here; the host gives the token and raises the messages.
using System.Collections.Generic;
using System.Linq;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationImplementation : IFirebasePushNotification
    {
        readonly List<string> topics = new List<string>();

        /// <summary>Null until the host gives one with RaiseTokenRefresh.</summary>
        public string Token { get; private set; }

        public string[] SubscribedTopics
        {
            get { lock (topics) return topics.ToArray(); }
        }

        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        public event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        public event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        public event FirebasePushNotificationDataEventHandler OnNotificationDeleted;

        public void Subscribe(string topic)
        {
            lock (topics)
                if (!topics.Contains(topic))
                    topics.Add(topic);
        }

        public void Unsubscribe(string topic)
        {
            lock (topics)
                topics.Remove(topic);
        }

        /// <summary>Called by the host: the service issues a new token.</summary>
        public void RaiseTokenRefresh(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        /// <summary>Called by the host: a message arrives (e.g. "title" and "body"); topic messages only when subscribed.</summary>
        public void RaiseNotificationReceived(IDictionary<string, object> data, string topic = null)
        {
            if (topic == null || SubscribedTopics.Contains(topic))
                OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }

        /// <summary>Called by the host: the app's process ends, and with it the handlers the app added.</summary>
        public void DropHandlers()
        {
            OnTokenRefresh = null;
            OnNotificationReceived = null;
            OnNotificationOpened = null;
            OnNotificationDeleted = null;
        }

        /// <summary>Called by the host: the user taps the shown message.</summary>
        public void RaiseNotificationOpened(IDictionary<string, object> data) =>
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
    }
}
