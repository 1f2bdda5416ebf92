/*
 * Wraps a single Notification under the data key.
 */
namespace Torreria.Models.Notification
{
    public class NotificationDetailResponse
    {
        public Notification data { get; set; }
    }

}
