/*
 * Requests a Ramadan PDF for a city, date, language and device, and reports the outcome to the
 * IRamadanPDF view given at construction. The response body is parsed as a RamadanPDF. A success
 * code sends its filename to the view and any other code sends its message. An exception caught
 * here sends a fixed generic message instead.
 */
using System;
using Torreria.Utils;
using System.Net.Http;
using Newtonsoft.Json;
using Torreria.Models.Others;
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Views;

namespace Torreria.ControllerImpl
{
    public class RamadanPDFControllerImpl : RamadanPDFController
    {
        IRamadanPDF mRamadanPDFView;
        HttpClientHelper mHttpClientHelper;
        public RamadanPDFControllerImpl(IRamadanPDF mRamadanPDFView)
        {
            this.mRamadanPDFView = mRamadanPDFView;
            this.mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it, and results arrive only
        /// through the view callbacks.
        /// </summary>
        public async void callRamadanPDFAPI(int city_id, string g_date, string language_id, string device_id)
        {
            try
            {
                await mHttpClientHelper.GetRamadanPDF(city_id, g_date, language_id, device_id, (Result) =>
                {
                    RamadanPDF model = JsonConvert.DeserializeObject<RamadanPDF>(Result.Content.ReadAsStringAsync().Result);
                    if (model.code == ApiConst.CODE_SUCCESS)
                    {
                        mRamadanPDFView.onRamadanPDFSuccess(model.filename);
                    }
                    else
                    {
                        mRamadanPDFView.onRamadanPDFFailure(model.message);
                    }
                });
            }
            catch (Exception e)
            {
                mRamadanPDFView.onRamadanPDFFailure("Something went wrong");
            }
        }
    }
}
