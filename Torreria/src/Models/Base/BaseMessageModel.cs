/*
 * Response envelope that carries only a status code and a message.
 */
namespace Torreria.Models.Base
{
    public class BaseMessageModel
    {
        public int code { get; set; }
        public string message { get; set; }
    }
}
