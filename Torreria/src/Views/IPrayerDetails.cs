/*
 * Callbacks for deleting a prayer, where both outcomes carry only a message.
 */
namespace Torreria.Views
{
    public interface IPrayerDetails
    {
        void onDeletePrayerSuccess(string message);

        void onDeletePrayerFailure(string message);
    }
}
