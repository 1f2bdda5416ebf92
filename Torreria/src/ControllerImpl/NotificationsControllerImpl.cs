/*
 * Fetches the notification list without arguments and hands the parsed Notification items, or the
 * server's message, to the view passed in.
 */
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Models.Notification;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
	public class NotificationsControllerImpl : INotificationsController
	{
        INotification mNotificationView;
        HttpClientHelper mHttpClientHelper;

        public NotificationsControllerImpl(INotification mNotificationView)
        {
            this.mNotificationView = mNotificationView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// Takes no page or device id, so any filtering happens inside the helper or on the server.
        /// </summary>
        public async void callNotificationsAPI()
        {
            try
            {
                await mHttpClientHelper.GetNotifications((Result) =>
                {
                    // Blocks on the body read and parses a Notification array envelope.
                    BaseArrayModel<Models.Notification.Notification> response = JsonConvert.DeserializeObject<BaseArrayModel<Models.Notification.Notification>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mNotificationView.onNotificationsSuccess(response.data);
                    }
                    else
                    {
                        mNotificationView.onNotificationsFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Every exception reaches the view as one fixed text.
                mNotificationView.onNotificationsFailure("Something went wrong");
            }
        }
    }
}
