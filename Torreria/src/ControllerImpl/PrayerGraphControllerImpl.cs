/*
 * Requests prayer graph data for the given date, language, city and user, and passes the single
 * parsed PrayerGraphModel, or the server's message, to the view.
 */
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Models.PrayerGraph;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
    public class PrayerGraphControllerImpl : IPrayerGraphController
    {
        IPrayerGraph mPrayerGraphView;
        HttpClientHelper mHttpClientHelper;
        public PrayerGraphControllerImpl(IPrayerGraph mPrayerGraphView)
        {
            this.mPrayerGraphView = mPrayerGraphView;
            mHttpClientHelper = new HttpClientHelper();
        }
        /// <summary>
        /// The laguage argument is forwarded unchanged; the helper receives the four strings in
        /// this order.
        /// </summary>
        public async void callPrayerGraphAPI(string gdate, string laguage, string cityId, string userId)
        {
            try
            {
                await mHttpClientHelper.GetPrayerGraph(gdate, laguage, cityId, userId, (Result) =>
                {
                    // This is a single-object envelope; data holds one PrayerGraphModel.
                    BaseModel<PrayerGraphModel> response = JsonConvert.DeserializeObject<BaseModel<PrayerGraphModel>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mPrayerGraphView.onPrayerGraphSuccess(response.data);
                    }
                    else
                    {
                        mPrayerGraphView.onPrayerGraphFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Any exception produces one fixed text.
                mPrayerGraphView.onPrayerGraphFailure("Something went wrong");
            }
        }
    }
}
