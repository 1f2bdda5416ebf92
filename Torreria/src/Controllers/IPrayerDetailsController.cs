/*
 * Contract for deleting a prayer alarm identified by its user alarm id.
 */
namespace Torreria.Controllers
{
    public interface IPrayerDetailsController
    {
        void callDeletePrayerAPI(string userAlarmId);
    }
}
