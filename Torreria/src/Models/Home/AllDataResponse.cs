/*
 * Response envelope with code, message and a single AllData.
 */
namespace Torreria.Models.Home
{
    public class AllDataResponse
    {
        public int code { get; set; }
        public string message { get; set; }
        public AllData data { get; set; }
    }
}
