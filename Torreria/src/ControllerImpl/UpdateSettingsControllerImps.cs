/*
 * Sends device settings through HttpClientHelper.UpdateSettings and reports the result to the
 * IUpdateSettings view given at construction. The body is parsed as the UpdateSettings model. On
 * ApiConst.CODE_SUCCESS its data goes to onUpdateSettingsSuccess, otherwise its message goes to
 * onUpdateSettingsFailure.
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
    public class UpdateSettingsControllerImps : IUpdateSettingsController
    {
        IUpdateSettings mUpdateSettingsView;
        HttpClientHelper mHttpClientHelper;
        public UpdateSettingsControllerImps(IUpdateSettings mUpdateSettingsView)
        {
            this.mUpdateSettingsView = mUpdateSettingsView;
            this.mHttpClientHelper = new HttpClientHelper();
        }

        public async void callUpdateSettingsAPI(string device_id, string device_type, bool notification_status, string language, string city_id, int time_format)
        {
            try
            {
                await mHttpClientHelper.UpdateSettings(device_id, device_type, notification_status, language, city_id, time_format, (Result) =>
                {
                    // The body is read synchronously with .Result inside the callback, so the
                    // whole JSON text is available before deserialization.
                    var model = JsonConvert.DeserializeObject<UpdateSettings>(Result.Content.ReadAsStringAsync().Result);
                    if (model.code == ApiConst.CODE_SUCCESS)
                    {
                        mUpdateSettingsView.onUpdateSettingsSuccess(model.data);
                    }
                    else
                    {
                        mUpdateSettingsView.onUpdateSettingsFailure(model.message);
                    }
                });
            }
            catch (Exception e)
            {
                // A caught exception reports this fixed text rather than any server message.
                mUpdateSettingsView.onUpdateSettingsFailure("Something went wrong");
            }
        }
    }
}
