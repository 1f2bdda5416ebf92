/*
 * Requests the cities for a country on behalf of a device and reports the parsed list, or the
 * server's message, to the view given at construction.
 */
using Torreria.Controllers;
using Torreria.Models;
using Torreria.Models.Base;
using Torreria.Models.City;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace Torreria.ControllerImpl
{
    public class CityPickControllerImpl : CityPickController
    {
        ICityPick mCityPickView;
        HttpClientHelper mHttpClientHelper;
        public CityPickControllerImpl(ICityPick mCityPickView)
        {
            this.mCityPickView = mCityPickView;
            mHttpClientHelper = new HttpClientHelper();
        }
        /// <summary>
        /// The country id is passed to the helper with no range check. Any code other than
        /// ApiConst.CODE_SUCCESS routes response.message to the failure callback.
        /// </summary>
        public async void callCityPickAPI(string device_id, int CountryId)
        {
            try
            {
                await mHttpClientHelper.GetCityPick(device_id, CountryId, (Result) =>
                {
                    // Blocks on the body read inside the callback, then parses the JSON as a
                    // CityPick array envelope.
                    BaseArrayModel<CityPick> response = JsonConvert.DeserializeObject<BaseArrayModel<CityPick>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mCityPickView.onCityPickSuccess(response.data);
                    }
                    else
                    {
                        mCityPickView.onCityPickFailure(response.message);
                    }
                });
            }
            catch (Exception e)
            {
                // Every exception collapses to the same fixed failure text.
                mCityPickView.onCityPickFailure("Something went wrong");
            }
        }
    }
}
