/*
 * Contract for requesting calendar details for a date, language, city and user.
 */
namespace Torreria.Controllers
{
    public interface IIslamicCalendarController
    {
        void callCalendarDetailAPI(string date, string language, string cityId, string userId);
    }
}
