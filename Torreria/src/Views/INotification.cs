/*
 * Callbacks for loading notifications, giving a list of Notification on success or otherwise a
 * message.
 */
using System.Collections.Generic;
using Torreria.Models.Notification;

namespace Torreria.Views
{
    public interface INotification
    {
        void onNotificationsSuccess(List<Notification> notificationModel);

        void onNotificationsFailure(string message);
    }
}
