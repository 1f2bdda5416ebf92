/*
 * Asks the server to delete a user's prayer alarm by id and passes the server's reply text to the
 * view, whether the delete succeeded or failed.
 */
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Models.City;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
    public class PrayerDetailsControllerImpl : IPrayerDetailsController
    {
        IPrayerDetails mPrayerView;
        HttpClientHelper mHttpClientHelper;
        public PrayerDetailsControllerImpl(IPrayerDetails mPrayerView)
        {
            this.mPrayerView = mPrayerView;
            mHttpClientHelper = new HttpClientHelper();
        }
        /// <summary>
        /// Declared async void; completion is signalled only by onDeletePrayerSuccess or
        /// onDeletePrayerFailure.
        /// </summary>
        public async void callDeletePrayerAPI(string userAlarmId)
        {
            try
            {
                await mHttpClientHelper.GetPrayerDelete(userAlarmId, (Result) =>
                {
                    // The reply has no data part, only a code and a message.
                    var response = JsonConvert.DeserializeObject<BaseMessageModel>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mPrayerView.onDeletePrayerSuccess(response.message);
                    }
                    else
                    {
                        mPrayerView.onDeletePrayerFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Network and parsing errors both collapse to one fixed text.
                mPrayerView.onDeletePrayerFailure("Something went wrong");
            }
        }
    }
}
