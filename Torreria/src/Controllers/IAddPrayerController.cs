/*
 * Contract for adding a prayer alarm from many string fields, and for fetching prayer types by
 * language and user.
 */
namespace Torreria.Controllers
{
    public interface IAddPrayerController
    {
        void callAddPrayerAPI(string userId, string gpDate, string changePrayertime, string prayertypeText, string language, string cityId, string actionMode, string prayerTypeId, string userAlarmId, string soundId);

        void callGetPrayerTypeAPI(string language, string userId);
    }
}
