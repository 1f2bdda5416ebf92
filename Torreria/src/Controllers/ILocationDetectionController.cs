/*
 * Contract for resolving a latitude and longitude, both strings, with a language.
 */
namespace Torreria.Controllers
{
    public interface ILocationDetectionController
    {
        void callLocationDetectionAPI(string lat, string lng, string lang);
    }
}
