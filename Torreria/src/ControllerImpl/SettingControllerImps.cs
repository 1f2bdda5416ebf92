/*
 * Posts device settings through HttpClientHelper.UpdateSettings and turns the response into a
 * callback on the ISetting passed to the constructor. A response whose code equals
 * ApiConst.CODE_SUCCESS hands its data to onUpdateSettingsSuccess, and any other code passes its
 * message to onUpdateSettingsFailure. It issues the same request as UpdateSettingsControllerImps
 * and differs only in the response type and view interface.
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
    /// <summary>
    /// Sends the user's settings and returns the saved values as a Torreria.Models.Settings to an
    /// ISetting view.
    /// </summary>
    public class SettingControllerImps : IsettingController
    {
        ISetting mUpdateSettingsView;
        HttpClientHelper mHttpClientHelper;
        public SettingControllerImps(ISetting mUpdateSettingsView)
        {
            this.mUpdateSettingsView = mUpdateSettingsView;
            this.mHttpClientHelper = new HttpClientHelper();
        }

        /// <summary>
        /// Parameters are forwarded unchanged to UpdateSettings, with city_id sent as a string and
        /// time_format as an int. When an exception reaches the catch, the view receives a fixed
        /// generic message instead of a server one.
        /// </summary>
        public async void callUpdateSettingsAPI(string device_id, string device_type, bool notification_status, string language, string city_id, int time_format)
        {
            try
            {
                await mHttpClientHelper.UpdateSettings(device_id, device_type, notification_status, language, city_id, time_format, (Result) =>
                {
                    // The type is fully qualified, so this parses into Torreria.Models.Settings
                    // rather than the UpdateSettings model.
                    var model = JsonConvert.DeserializeObject<Torreria.Models.Settings>(Result.Content.ReadAsStringAsync().Result);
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
                mUpdateSettingsView.onUpdateSettingsFailure("Something went wrong");
            }
        }
    }
}
