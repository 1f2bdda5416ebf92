/*
 * Callbacks for a prayer PDF request, giving a file name or a message.
 */
using Torreria.Models.Others;

namespace Torreria.Views
{
    public interface IPrayersPDF
    {
        void onPrayersPDFSuccess(string fileName);

        void onPrayersPDFFailure(string message);
    }
}
