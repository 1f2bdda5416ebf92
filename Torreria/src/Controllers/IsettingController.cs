/*
 * Contract for sending device settings, implemented by SettingControllerImps, which reports
 * through ISetting. Its signature matches IUpdateSettingsController.
 */
using System.Net.Http;
using Torreria.Utils;
using Torreria.Models.Others;
using Torreria.Models.Base;
using Torreria.Views;

namespace Torreria.Controllers
{
    public interface IsettingController
    {
        void callUpdateSettingsAPI(string device_id, string device_type, bool notification_status, string language, string city_id, int time_format);
    }
}
