/*
 * Same sub-city request signature as SubCityPickController, taking a device id and an integer
 * country id.
 */
using Torreria.Utils;
using System.Net.Http;
using Torreria.Models.City;
using Torreria.Models.Base;
using Torreria.Views;

namespace Torreria.Controllers
{
    public interface ISubCityPickController
    {
        void callSubCityPickAPI(string device_id, int CountryId);
    }
}
