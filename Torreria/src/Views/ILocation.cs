/*
 * Callbacks for location detection, giving a Location on success or else a message.
 */
using Torreria.Models.City;

namespace Torreria.Views
{
    public interface ILocation
    {
        void onLocationDetectionSuccess(Location locationModel);
        void onLocatoinDetectionFailure(string message);
    }
}
