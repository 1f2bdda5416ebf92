/*
 * Callbacks for the nearby mosque search, giving a Mosque list or a message.
 */
using System.Collections.Generic;
using Torreria.Models.Mosque;

namespace Torreria.Views
{
    public interface IMosque
    {
        void onNearByMosqueSuccess(List<Mosque> mosqueModel);

        void onNearByMosqueFailure(string message);
    }
}
