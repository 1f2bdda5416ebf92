/*
 * Wraps a list of Notification entries under the data key.
 */
using System.Collections.Generic;

namespace Torreria.Models.Notification
{
    public class NotificationResponse
    {
        public List<Notification> data { get; set; }
    }
}
