/*
 * Generic response envelope whose data is a list of T, alongside code and message.
 */
using System.Collections.Generic;

namespace Torreria.Models.Base
{
    public class BaseArrayModel<T>
    {
        public int code { get; set; }
        public string message { get; set; }
        public List<T> data { get; set; }
        
    }
}
