/*
 * Callbacks for updating an alarm, where both outcomes carry only a message string.
 */
namespace Torreria.Views
{
    public interface IPrayerSettings
    {
        void onUpdateAlarmSuccess(string message);

        void onUpdateAlarmFailure(string message);
    }
}
