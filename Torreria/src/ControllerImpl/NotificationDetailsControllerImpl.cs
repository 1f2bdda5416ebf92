/*
 * Loads the detail of a single notification, event or quote by id and delivers each through the
 * same onNotificationSuccess and onNNotificationFailure callbacks. Each method calls its own
 * helper endpoint, parses a single-object envelope holding one Notification, and passes on either
 * that item or the server's message. Because the three methods share callbacks, a view that starts
 * more than one at a time receives results in completion order, with nothing to tell them apart.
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
    public class NotificationDetailsControllerImpl : NotificationDetailController
    {
        INotificationDetail mNotificationView;
        HttpClientHelper mHttpClientHelper;

        public NotificationDetailsControllerImpl(INotificationDetail mNotificationView)
        {
            this.mNotificationView = mNotificationView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// The id is passed as is; nothing checks for zero or negative values.
        /// </summary>
        public async void callNotificationDetailAPI(int NotificationId)
        {
            try
            {
                await mHttpClientHelper.GetNotificationDetail(NotificationId, (Result) =>
                {
                    // This is a single-object envelope, so data is one Notification rather than a
                    // list.
                    BaseModel<Models.Notification.Notification> response = JsonConvert.DeserializeObject<BaseModel<Models.Notification.Notification>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mNotificationView.onNotificationSuccess(response.data);
                    }
                    else
                    {
                        mNotificationView.onNNotificationFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Any exception becomes the same fixed text.
                mNotificationView.onNNotificationFailure("Something went wrong");
            }
        }

        /// <summary>
        /// Loads one event by id. The result is parsed as a Notification.
        /// </summary>
        public async void callEventDetailAPI(int EventId)
        {
            try
            {
                // Only the helper method differs from callNotificationDetailAPI; parsing and
                // callbacks are the same.
                await mHttpClientHelper.GetEventDetail(EventId, (Result) =>
                {
                    BaseModel<Models.Notification.Notification> response = JsonConvert.DeserializeObject<BaseModel<Models.Notification.Notification>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mNotificationView.onNotificationSuccess(response.data);
                    }
                    else
                    {
                        mNotificationView.onNNotificationFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                mNotificationView.onNNotificationFailure("Something went wrong");
            }
        }

        /// <summary>
        /// Quote details are also mapped onto the Notification model, so any model property missing
        /// from the reply keeps its default value after parsing.
        /// </summary>
        public async void callQuoteDetailAPI(int QuoteId)
        {
            try
            {
                await mHttpClientHelper.GetQuoteDetail(QuoteId, (Result) =>
                {
                    BaseModel<Models.Notification.Notification> response = JsonConvert.DeserializeObject<BaseModel<Models.Notification.Notification>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mNotificationView.onNotificationSuccess(response.data);
                    }
                    else
                    {
                        mNotificationView.onNNotificationFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Uses the same fixed failure text as the other two lookups.
                mNotificationView.onNNotificationFailure("Something went wrong");
            }
        }
    }
}
