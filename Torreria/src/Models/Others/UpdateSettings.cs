/*
 * Device settings returned after an update: language, notification flag, city, time format and
 * timestamps.
 */
namespace Torreria.Models.Others
{
     public class UpdateSettings {
        public int code { get; set; }
        /// <summary>
        /// data is of the same type, so one class serves as both the envelope and the nested
        /// payload.
        /// </summary>
        public UpdateSettings data { get; set; }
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
