/*
 * Declares how prayer notifications are scheduled from a Prayer model, cancelled by an int or a
 * string id, and raised as local or remote messages.
 */
using Torreria.Models.Home;
using Plugin.FirebasePushNotification;
using System;

namespace torvano.DependencyServices
{
    public interface ILocalNotificationService
    {
        void LocalNotification(Prayer prayerTimeModel);
        void Cancel(int prayerTimeId);
        /// <summary>
        /// Subscribers get a plain EventHandler, so no title or message comes with the event.
        /// </summary>
        event EventHandler NotificationReceived;
        void ReceiveNotification(string title, string message);
        void RemoteNotification(string title, string message);
        void RemoveAllPendingNotification();
        void DirectCancel(string NotificationprayerTimeId);
    }
}
