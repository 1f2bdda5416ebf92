/*
 * Loads paged notifications or events for a device and reports both through the same pair of
 * notification callbacks on the view. The two calls differ only in the helper endpoint they use
 * and in their argument order. Both parse the reply as a list of Notification items, so the view
 * cannot tell from the callback which call produced it.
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
    public class NotificationControllerImpl : NotificationController
    {
        INotification mNotificationView;
        HttpClientHelper mHttpClientHelper;

        public NotificationControllerImpl(INotification mNotificationView)
        {
            this.mNotificationView = mNotificationView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// Argument order is device_id then Page, the reverse of callEventAPI.
        /// </summary>
        public async void callNotificationAPI(string device_id, int Page)
        {
            try
            {
                await mHttpClientHelper.GetNotification(device_id, Page, (Result) =>
                {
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
                // The exception's own message is passed to the view, so the text depends on what
                // failed.
                mNotificationView.onNotificationsFailure(e.Message);
            }
        }

        /// <summary>
        /// Uses the same events endpoint as EventsControllerImpl, but parses each item as a
        /// Notification instead of an Events model.
        /// </summary>
        public async void callEventAPI(int Page, string device_id, string date_type)
        {
            try
            {
                await mHttpClientHelper.GetEvents(Page, device_id, date_type, (Result) =>
                {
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
                // Forwards e.Message here too, rather than a fixed text.
                mNotificationView.onNotificationsFailure(e.Message);
            }
        }
    }
}
