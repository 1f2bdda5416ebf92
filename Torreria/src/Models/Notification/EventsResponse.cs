/*
 * Wraps a list of Events under the data key.
 */
using System.Collections.Generic;

namespace Torreria.Models.Notification
{
    public class EventsResponse
    {
        public List<Events> data { get; set; }
    }
}
