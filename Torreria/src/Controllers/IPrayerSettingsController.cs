/*
 * Contract for changing the sound of a user alarm by its ids.
 */
namespace Torreria.Controllers
{
    public interface IPrayerSettingsController
    {
        void callUpdateUserAlarmAPI(string userAlarmId, string soundId);
    }
}
