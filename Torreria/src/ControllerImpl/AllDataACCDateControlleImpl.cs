/*
 * Fetches the all-data payload for one date, language, city and user through HttpClientHelper and
 * passes it to an IAllDataACCDate view. The callback parses the body into a BaseModel that holds a
 * single AllData object rather than a list. It then calls the view's success or failure method
 * depending on whether code equals ApiConst.CODE_SUCCESS.
 */
using System;
using System.Net.Http;
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Models.Home;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;

namespace Torreria.ControllerImpl
{
    public class AllDataACCDateControlleImpl : AllDataACCDateController
    {

        IAllDataACCDate mAllDataACCDateView;
        private HttpClientHelper mHttpClientHelper;

        public AllDataACCDateControlleImpl(IAllDataACCDate mAllDataACCDateView)
        {
            this.mAllDataACCDateView = mAllDataACCDateView;
            mHttpClientHelper = new HttpClientHelper();
        }

        public async void callAllDataACCDateAPI(string date, string language_id, string city_id, string userId)
        {
            try
            {
                await mHttpClientHelper.GetAllDataACCDate(date,language_id,city_id,userId, (Result) => {
                    var response = JsonConvert.DeserializeObject<BaseModel<AllData>>(Result.Content.ReadAsStringAsync().Result);
                    if (response.code == ApiConst.CODE_SUCCESS)
                    {
                        mAllDataACCDateView.onAlldataACCDateSuccess(response.data);
                    }
                    else
                    {
                        mAllDataACCDateView.onAlldataACCDateFailure(response.message);
                    }

                });
            }
            catch (Exception ex)
            {
                // Exceptions that surface from the await reach the view as this fixed text;
                // because the method is async void, callers have no other way to see them.
                mAllDataACCDateView.onAlldataACCDateFailure("Something went wrong");
            }

        }
    }
}
