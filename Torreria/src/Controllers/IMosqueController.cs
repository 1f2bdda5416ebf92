/*
 * Contract for a paged nearby-mosque search by position, radius, filters and language.
 */
namespace Torreria.Controllers
{
    public interface IMosqueController
    {
        void callNearByMosqueAPI(string latitude, string longitude, int radius, int page, bool woman_corner, bool specials_places, int mosque_type, string languageId);
    }
}
