/*
 * Same city-list request as CityPickController, under an interface-prefixed name.
 */
namespace Torreria.Controllers
{
    public interface ICityPickController
    {
        void callCityPickAPI(string device_id, int CountryId);
    }
}
