/*
 * Contract for requesting all data for a date, language, city and user.
 */
namespace Torreria.Controllers
{
    public interface AllDataACCDateController
    {
        void callAllDataACCDateAPI(string date, string language_id, string city_id, string userId);
    }
}
