/*
 * Device settings, shaped as both a response envelope and its payload, since data holds another
 * Settings; TimeFormat is an int and the timestamps are strings.
 */
namespace Torreria.Models
{
     public class Settings {
        public int code { get; set; }
        public Settings data { get; set; }
        public string message { get; set; }
        public int DeviceInfoId { get; set; }
        public string DeviceId { get; set; }
        public string DeviceToken { get; set; }
        public string DeviceType { get; set; }
        public string Language { get; set; }
        public bool NotificationStatus { get; set; }
        public int CityId { get; set; }
        public int TimeFormat { get; set; }
        public string CreatedOn { get; set; }
        public string UpdatedOn { get; set; }
    }

}
