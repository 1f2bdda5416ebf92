/*
 * Fetches the sub-city list for a country on behalf of a device and delivers it to the
 * ISubCityPick view supplied at construction. The response is parsed as a BaseArrayModel of
 * SubCityPick. A success code passes the data list to the view, and any other code passes the
 * server message. A caught exception yields a fixed generic failure message.
 */
using System;
using Torreria.Views;
using Torreria.Utils;
using System.Net.Http;
using Newtonsoft.Json;
using Torreria.Models.City;
using Torreria.Models.Base;
using Torreria.Controllers;

namespace Torreria.ControllerImpl
{
    public class SubCityPickControllerImpl : SubCityPickController
    {
        ISubCityPick mSubCityPickView;
        HttpClientHelper mHttpClientHelper;
        public SubCityPickControllerImpl(ISubCityPick mSubCityPickView)
        {
            this.mSubCityPickView = mSubCityPickView;
            this.mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// CountryId selects which country's sub-cities are requested and is passed straight to
        /// GetSubCityPick.
        /// </summary>
        public async void callSubCityPickAPI(string device_id, int CountryId)
        {
            try
            {
                await mHttpClientHelper.GetSubCityPick(device_id, CountryId, (Result) =>
                {
                    BaseArrayModel<SubCityPick> model = JsonConvert.DeserializeObject<BaseArrayModel<SubCityPick>>(Result.Content.ReadAsStringAsync().Result);
                    if (model.code == ApiConst.CODE_SUCCESS)
                    {
                        mSubCityPickView.onSubCityPickSuccess(model.data);
                    }
                    else
                    {
                        mSubCityPickView.onSubCityPickFailure(model.message);
                    }
                });
            }
            catch (Exception e)
            {
                mSubCityPickView.onSubCityPickFailure("Something went wrong");
            }
        }
    }
}
