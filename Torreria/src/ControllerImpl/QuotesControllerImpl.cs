/*
 * Fetches one page of quotes for a device and forwards the parsed list, or the server's message,
 * to the view given at construction.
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
    public class QuotesControllerImpl : QuotesController
    {
        IQuotes mQuotesView;
        HttpClientHelper mHttpClientHelper;

        public QuotesControllerImpl(IQuotes mQuotesView)
        {
            this.mQuotesView = mQuotesView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// Argument order is device_id then Page, and both go to the helper unchanged.
        /// </summary>
        public async void callQuotesAPI(string device_id, int Page)
        {
            try
            {
                await mHttpClientHelper.GetQuotes(device_id, Page, (Result) =>
                {
                    // Blocks on the body read and parses a Quotes array envelope; success requires
                    // ApiConst.CODE_SUCCESS.
                    BaseArrayModel<Quotes> response = JsonConvert.DeserializeObject<BaseArrayModel<Quotes>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mQuotesView.onQuotesSuccess(response.data);
                    }
                    else
                    {
                        mQuotesView.onQuotesFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Any exception gives the fixed failure text.
                mQuotesView.onQuotesFailure("Something went wrong");
            }
        }
    }
}
