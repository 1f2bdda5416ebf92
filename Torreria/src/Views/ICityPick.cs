/*
 * Callbacks for the city list request, giving CityPick entries or a failure message.
 */
using System.Collections.Generic;
using Torreria.Models.City;

namespace Torreria.Views
{
    public interface ICityPick
    {
        void onCityPickSuccess(List<CityPick> cityModel);

        void onCityPickFailure(string message);
    }
}
