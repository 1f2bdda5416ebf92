/*
 * Sends a new sound choice for a user's prayer alarm and reports the server's message to the view,
 * whether the update succeeded or not.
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
    public class PrayerSettingsControllerImpl : IPrayerSettingsController
    {
        IPrayerSettings mPrayerSettingsView;
        HttpClientHelper mHttpClientHelper;
        public PrayerSettingsControllerImpl(IPrayerSettings mPrayerSettingsView)
        {
            this.mPrayerSettingsView = mPrayerSettingsView;
            mHttpClientHelper = new HttpClientHelper();
        }
        /// <summary>
        /// Both ids are strings passed straight through; nothing checks that they are set.
        /// </summary>
        public async void callUpdateUserAlarmAPI(string userAlarmId, string soundId)
        {
            try
            {
                await mHttpClientHelper.GetUpdatePrayerAlarm(userAlarmId, soundId, (Result) =>
                {
                    // Message-only envelope; success and failure differ only in the code.
                    var response = JsonConvert.DeserializeObject<BaseMessageModel>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mPrayerSettingsView.onUpdateAlarmSuccess(response.message);
                    }
                    else
                    {
                        mPrayerSettingsView.onUpdateAlarmFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Any exception gives a fixed text instead of the server's message.
                mPrayerSettingsView.onUpdateAlarmFailure("Something went wrong");
            }
        }
    }
}
