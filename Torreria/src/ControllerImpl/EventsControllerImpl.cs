/*
 * Fetches one page of events for a device and date type and forwards the list, or the server's
 * message, to the view set in the constructor.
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
    public class EventsControllerImpl : EventsController
    {
        IEvents mEventsView;
        HttpClientHelper mHttpClientHelper;

        public EventsControllerImpl(IEvents mEventsView)
        {
            this.mEventsView = mEventsView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// Page, device_id and date_type go to the helper unchanged; no paging logic runs here.
        /// </summary>
        public async void callEventsAPI(int Page, string device_id, string date_type)
        {
            try
            {
                await mHttpClientHelper.GetEvents(Page, device_id, date_type, (Result) =>
                {
                    // Blocks on reading the body, then parses an Events array envelope; only an
                    // exact ApiConst.CODE_SUCCESS code counts as success.
                    BaseArrayModel<Events> response = JsonConvert.DeserializeObject<BaseArrayModel<Events>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mEventsView.onEventsSuccess(response.data);
                    }
                    else
                    {
                        mEventsView.onEventsFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Every exception yields the same fixed failure text.
                mEventsView.onEventsFailure("Something went wrong");
            }
        }
    }
}
