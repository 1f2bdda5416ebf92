/*
 * Callbacks for one fetched notification, passed as a single Notification model, or for a failure
 * message.
 */
using Torreria.Models.Notification;

namespace Torreria.Views
{
    public interface INotificationDetail
    {
        void onNotificationSuccess(Torreria.Models.Notification.Notification notificationModel);

        void onNNotificationFailure(string message);
    }
}
