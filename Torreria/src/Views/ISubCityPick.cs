/*
 * Callbacks for the sub-city request, giving a SubCityPick list or a failure message.
 */
using System.Collections.Generic;
using Torreria.Models.City;

namespace Torreria.Views
{
    public interface ISubCityPick
    {
        void onSubCityPickSuccess(List<SubCityPick> cityModel);

        void onSubCityPickFailure(string message);
    }
}
