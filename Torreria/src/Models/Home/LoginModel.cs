/*
 * Login result: user id, city id and name, calendar and moon flags, and an API version string.
 */
namespace Torreria.Models.Home
{
    public class LoginModel
    {
        public string UserId { get; set; }
        public int CityId { get; set; }
        public bool Calendar { get; set; }
        public bool Moon { get; set; }
        public string CityName { get; set; }
        public string ApiVersion { get; set; }
    }
}
