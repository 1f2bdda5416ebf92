/*
 * Requests a prayer-times PDF, either yearly or for the given date type, and passes the returned
 * file name, or the server's message, to the view. Both methods take the same arguments and differ
 * only in the helper endpoint. They share one pair of callbacks, so the view receives a file name
 * without knowing which kind was requested. The reply is parsed directly into PrayersPDF rather
 * than into a generic envelope.
 */
using Torreria.Controllers;
using Torreria.Models;
using Torreria.Models.Others;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
	public class PrayersPDFControllerImpl : PrayersPDFController
    {
        IPrayersPDF mPrayersPDFView;
        HttpClientHelper mHttpClientHelper;

        public PrayersPDFControllerImpl(IPrayersPDF mPrayersPDFView)
        {
            this.mPrayersPDFView = mPrayersPDFView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// date_type is forwarded even for the yearly request; how it is used is left to the
        /// helper.
        /// </summary>
        public async void callPrayersYearlyPDFAPI(int date_type, int city_id, string g_date, string language_id, string device_id)
        {
            try
            {
                await mHttpClientHelper.GetPrayersYearlyPDF(date_type, city_id, g_date, language_id, device_id, (Result) =>
                {
                    // PrayersPDF carries the code, message and filename itself, so no BaseModel
                    // wrapper is involved.
                    PrayersPDF response = JsonConvert.DeserializeObject<PrayersPDF>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        // Only the file name is passed on to the view.
                        mPrayersPDFView.onPrayersPDFSuccess(response.filename);
                    }
                    else
                    {
                        mPrayersPDFView.onPrayersPDFFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                mPrayersPDFView.onPrayersPDFFailure("Something went wrong");
            }

        }

        /// <summary>
        /// Follows the same flow as the yearly call, with a different helper method.
        /// </summary>
        public async void callPrayersPDFAPI(int date_type, int city_id, string g_date, string language_id, string device_id)
        {
            try
            {
                await mHttpClientHelper.GetPrayersPDF(date_type, city_id, g_date, language_id, device_id, (Result) =>
                {
                    PrayersPDF response = JsonConvert.DeserializeObject<PrayersPDF>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mPrayersPDFView.onPrayersPDFSuccess(response.filename);
                    }
                    else
                    {
                        mPrayersPDFView.onPrayersPDFFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Network and parsing failures both produce this fixed text.
                mPrayersPDFView.onPrayersPDFFailure("Something went wrong");
            }
        }
    }
}
