/*
 * Contract for requesting prayer graph data for a date, language, city and user.
 */
namespace Torreria.Controllers
{
    public interface IPrayerGraphController
    {
        void callPrayerGraphAPI(string gdate, string laguage, string cityId, string userId);
    }
}
