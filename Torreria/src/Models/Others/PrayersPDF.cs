/*
 * Response with code, message and the filename of a prayers PDF.
 */
namespace Torreria.Models.Others
{
    public class PrayersPDF
    {
        public string filename { get; set; }
        public int code { get; set; }
        public string message { get; set; }
    }
}
