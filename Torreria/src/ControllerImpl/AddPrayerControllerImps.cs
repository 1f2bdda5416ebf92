/*
 * Sends add-prayer and prayer-type requests through HttpClientHelper and reports the results to an
 * IAddPrayer view. Each call passes a callback that reads the response body, deserializes it into
 * a BaseArrayModel and compares its code with ApiConst.CODE_SUCCESS. On success the data list goes
 * to the view's success method; otherwise the server message goes to its failure method. Both
 * methods are async void, so callers cannot await them and learn the outcome only through the
 * view.
 */
using System;
using System.Net.Http;
using Torreria.Controllers;
using Torreria.Models.AddPrayer;
using Torreria.Models.Base;
using Torreria.Models.Home;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;

namespace Torreria.ControllerImpl
{
    public class AddPrayerControllerImps : IAddPrayerController
    {

        /// <summary>
        /// View that receives every success or failure callback; it is set once in the constructor.
        /// </summary>
        IAddPrayer mPrayerView;
        private HttpClientHelper mHttpClientHelper;
        public AddPrayerControllerImps(IAddPrayer mPrayerView)
        {
            this.mPrayerView = mPrayerView;
            mHttpClientHelper = new HttpClientHelper();
        }
        public async void callAddPrayerAPI(string userId,string gpDate,string changePrayertime, string prayertypeText,string language,string cityId, string actionMode, string prayerTypeId,string userAlarmId,string soundId)
        {
            try
            {
                // The callback reads the body as text and expects an envelope of code, message and
                // a list of Prayer as data.
                await mHttpClientHelper.AddPrayerDetail(userId, gpDate,changePrayertime,prayertypeText,language,cityId,actionMode,prayerTypeId,userAlarmId,soundId, (Result) => {
                    var response = JsonConvert.DeserializeObject<BaseArrayModel<Prayer>>(Result.Content.ReadAsStringAsync().Result);

                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mPrayerView.onAddCustomPrayerSuccess(response.data);
                    }
                    else
                    {
                        mPrayerView.onAddCustomPrayerFailure(response.message);
                    }

                });
            }
            catch (Exception ex)
            {
                // Any exception that surfaces from the await is reported with this fixed text
                // instead of a server message.
                mPrayerView.onAddCustomPrayerFailure("Something went wrong");
            }

        }

        public async void callGetPrayerTypeAPI(string language, string userId)
        {
            try
            {
                // Same flow as callAddPrayerAPI, except that the data list holds PrayerType
                // entries.
                await mHttpClientHelper.GetPrayerType(language,userId, (Result) => {
                    var response = JsonConvert.DeserializeObject<BaseArrayModel<PrayerType>>(Result.Content.ReadAsStringAsync().Result);

                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mPrayerView.onPrayerTypeSuccess(response.data);

                    }
                    else
                    {
                        mPrayerView.onPrayerTypeFailure(response.message);
                    }

                });
            }
            catch (Exception ex)
            {
                mPrayerView.onPrayerTypeFailure("Something went wrong");

            }
        }
    }
}
