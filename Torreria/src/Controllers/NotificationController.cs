/*
 * Contract for paged notifications per device and for paged events filtered by a date type.
 */
using Torreria.Utils;
using Torreria.Models.Others;
using Torreria.Views;

namespace Torreria.Controllers
{
    public interface NotificationController
    {
        void callNotificationAPI(string device_id, int Page);

        void callEventAPI(int Page, string device_id, string date_type);

    }
}
