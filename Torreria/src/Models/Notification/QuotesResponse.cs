/*
 * Wraps a list of Quotes under the data key.
 */
using System.Collections.Generic;

namespace Torreria.Models.Notification
{
    public class QuotesResponse
    {
        public List<Quotes> data { get; set; }
    }
}
