/*
 * Looks up the place that matches the device's position and reports it to the view. The
 * constructor starts a background lookup of the last known position. callLocationDetectionAPI
 * reuses that stored position if it is already set; otherwise it asks the platform again, first
 * for a cached fix and then for a fresh one. The server receives the stored coordinates, formatted
 * in invariant culture.
 */
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Models.City;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net.Http;
using Xamarin.Essentials;

namespace Torreria.ControllerImpl
{
    public class LocationDetectionControllerImpl : ILocationDetectionController
    {
        private ILocation mLocationView;
        HttpClientHelper mHttpClientHelper;
        /// <summary>
        /// Shared by the constructor's background lookup and callLocationDetectionAPI; stays null
        /// until a position is found.
        /// </summary>
        Xamarin.Essentials.Location userLocation;

        public LocationDetectionControllerImpl(ILocation mLocationView)
        {
            this.mLocationView = mLocationView;
            mHttpClientHelper = new HttpClientHelper();
            // Not awaited, because a constructor cannot await, so the constructor returns before
            // userLocation is set.
            getLocation();
        }

        /// <summary>
        /// If the lookup throws, the view gets a GPS failure at once, even though no detection has
        /// been requested yet.
        /// </summary>
        private async void getLocation()
        {
            try
            {
                userLocation = await Geolocation.GetLastKnownLocationAsync();
            }
            catch (Exception x)
            {
                mLocationView.onLocatoinDetectionFailure("Please check GPS connection.");
            }
        }

        /// <summary>
        /// The lang argument is forwarded to the server; the coordinates sent come from
        /// userLocation.
        /// </summary>
        public async void callLocationDetectionAPI(string lat, string lng, string lang)
        {
            try
            {
                // The constructor's lookup may not have finished, or found no cached position.
                userLocation = userLocation ?? await Geolocation.GetLastKnownLocationAsync() ?? await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
                // The request is made only when neither coordinate's default text equals "0.0";
                // otherwise the view gets the GPS failure text and no request is sent.
                if (!userLocation.Latitude.ToString().Equals("0.0") && !userLocation.Longitude.ToString().Equals("0.0"))
                {
                    // InvariantCulture keeps a dot as the decimal separator, e.g. 24.7136 rather
                    // than 24,7136 on a device that uses comma decimals.
                    await mHttpClientHelper.GetLocation(userLocation.Latitude.ToString(CultureInfo.InvariantCulture), userLocation.Longitude.ToString(CultureInfo.InvariantCulture), lang, (Result) =>
                    {
                        BaseModel<Models.City.Location> response = JsonConvert.DeserializeObject<BaseModel<Models.City.Location>>(Result.Content.ReadAsStringAsync().Result);
                        // Success here is judged by a direct comparison with 111, not with
                        // ApiConst.CODE_SUCCESS.
                        if (response.code == 111)
                        {
                            mLocationView.onLocationDetectionSuccess(response.data);
                        }
                        else
                        {
                            mLocationView.onLocatoinDetectionFailure(response.message);
                        }
                    });
                }
                else
                {
                    mLocationView.onLocatoinDetectionFailure("Please check GPS connection.");
                }

            }
            catch (Exception e)
            {
                // Also reached when every position lookup returns null, because reading Latitude
                // on a null userLocation throws.
                mLocationView.onLocatoinDetectionFailure("Something went wrong");
            }
        }
    }
}
