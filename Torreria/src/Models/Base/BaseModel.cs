/*
 * Generic response envelope with a single T as data, plus a filename string.
 */
namespace Torreria.Models.Base
{
      public class BaseModel<T> {
        public int code { get; set; }
        public string message { get; set; }
        public T data { get; set; }
        public string filename { get; set; }
    }

}
