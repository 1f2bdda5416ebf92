/*
 * Contract for sending device settings, implemented by UpdateSettingsControllerImps, which reports
 * through IUpdateSettings. Its signature matches IsettingController.
 */
using System.Net.Http;
using Torreria.Utils;
using Torreria.Models.Others;
using Torreria.Models.Base;
using Torreria.Views;

namespace Torreria.Controllers
{
    public interface IUpdateSettingsController
    {
        void callUpdateSettingsAPI(string device_id, string device_type, bool notification_status, string language, string city_id, int time_format);
    }
}
