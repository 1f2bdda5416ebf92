/*
 * Callbacks for adding a custom prayer, which yields a Prayer list, and for loading prayer types,
 * each paired with a failure message.
 */
using System.Collections.Generic;
using Torreria.Models.AddPrayer;
using Torreria.Models.Home;

namespace Torreria.Views
{
    public interface IAddPrayer
    {
        void onAddCustomPrayerSuccess(List<Prayer> prayerTime);

        void onAddCustomPrayerFailure(string message);

        void onPrayerTypeSuccess(List<PrayerType> prayerType);

        void onPrayerTypeFailure(string message);
    }
}
