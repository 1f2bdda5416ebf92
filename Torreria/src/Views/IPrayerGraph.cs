/*
 * Callbacks for prayer graph data, giving a PrayerGraphModel or a failure message.
 */
using Torreria.Models.PrayerGraph;

namespace Torreria.Views
{
    public interface IPrayerGraph
    {
        void onPrayerGraphSuccess(PrayerGraphModel prayerGraph);

        void onPrayerGraphFailure(string message);
    }
}
