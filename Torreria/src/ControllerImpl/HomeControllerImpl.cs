/*
 * Drives three home-screen server calls (login, prayer times for a date, and prayer times for
 * upcoming days) and reports each to its own pair of view callbacks. All three share one helper
 * and follow the same steps: await the helper, parse the body in its callback, compare the code to
 * ApiConst.CODE_SUCCESS, and pass on the data or the message. Nothing here orders the calls or
 * keeps a result between them. The caller must therefore supply values such as city and user ids
 * on every call.
 */
using Torreria.Controllers;
using Torreria.Models.Home;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
    public class HomeControllerImpl : IHomeController
    {
        private IHome mHomeView;
        private HttpClientHelper mHttpClientHelper;

        public HomeControllerImpl(IHome mHomeView)
        {
            this.mHomeView = mHomeView;
            mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// Sends the device id, token, type, city and language; success delivers a single
        /// LoginModel rather than a list.
        /// </summary>
        public async void callLoginAPI(string deviceId, string deviceToken, string deviceType, string city, string language)
        {
            try
            {
                await mHttpClientHelper.GetLogin(deviceId, deviceToken, deviceType, city, language, (Result) =>
                {
                    // Login replies use the single-object envelope BaseModel, unlike the two
                    // prayer calls below, which use the array envelope.
                    var response = JsonConvert.DeserializeObject<Models.Base.BaseModel<LoginModel>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mHomeView.onLoginSuccess(response.data);
                    }
                    else
                    {
                        mHomeView.onLoginFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                mHomeView.onLoginFailure("Something went wrong");
            }
        }

        /// <summary>
        /// Forwards the date and current time unchanged; the reply is a list of Prayer entries
        /// reported through the next-days callbacks.
        /// </summary>
        public async void callPrayerNextDaysAPI(string gpDate, string currentTime, string cityId, string langauage, string userId)
        {
            try
            {
                await mHttpClientHelper.GetPrayerNextDays(gpDate, currentTime, cityId, langauage, userId, (Result) =>
                {
                    var response = JsonConvert.DeserializeObject<Models.Base.BaseArrayModel<Prayer>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mHomeView.onPrayerNextDaysSuccess(response.data);
                    }
                    else
                    {
                        mHomeView.onPrayerNextDaysFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                mHomeView.onPrayerNextDaysFailure("Something went wrong");
            }
        }

        /// <summary>
        /// Returns the same Prayer list shape as the next-days call, but for one date and without a
        /// time.
        /// </summary>
        public async void callPrayerTimeAPI(string date, string language, string cityId, string userId)
        {
            try
            {
                await mHttpClientHelper.GetPrayerTime(date, language, cityId, userId, (Result) =>
                {
                    var response = JsonConvert.DeserializeObject<Models.Base.BaseArrayModel<Prayer>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mHomeView.onPrayerTimeSuccess(response.data);
                    }
                    else
                    {
                        mHomeView.onPrayerTimeFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Each call has its own failure callback, so an error here does not reach the
                // login or next-days handlers.
                mHomeView.onPrayerTimeFailure("Something went wrong");
            }
        }
    }
}
