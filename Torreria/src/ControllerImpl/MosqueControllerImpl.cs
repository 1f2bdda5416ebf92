/*
 * Finds mosques near the device's position and reports the list to the view. The search is
 * filtered by radius, page, women's corner, special places, mosque type and language. As in
 * location detection, the constructor starts a background lookup of the last known position into
 * userLocation, and the search call reuses that value or asks the platform again. The coordinates
 * sent to the server come from the stored position, formatted in invariant culture.
 */
using Torreria.Controllers;
using Torreria.Models.Base;
using Torreria.Models.Mosque;
using Torreria.Utils;
using Torreria.Views;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net.Http;
using Xamarin.Essentials;

namespace Torreria.ControllerImpl
{
    public class MosqueControllerImpl : IMosqueController
    {
        IMosque mMosqueView;
        HttpClientHelper mHttpClientHelper;
        /// <summary>
        /// Written by getLocation and by callNearByMosqueAPI; stays null until a position is found.
        /// </summary>
        Location userLocation;

        public MosqueControllerImpl(IMosque mMosqueView)
        {
            this.mMosqueView = mMosqueView;
            mHttpClientHelper = new HttpClientHelper();
            // Started without awaiting, so the constructor returns before the position is known.
            getLocation();
        }

        /// <summary>
        /// If this throws, the view gets a GPS failure before any search is requested.
        /// </summary>
        private async void getLocation()
        {
            try
            {
                userLocation = await Geolocation.GetLastKnownLocationAsync();
            }
            catch (Exception x)
            {
                mMosqueView.onNearByMosqueFailure("Please check GPS connection.");
            }
        }

        /// <summary>
        /// The filter values go to the helper unchanged; the coordinates sent are taken from
        /// userLocation.
        /// </summary>
        public async void callNearByMosqueAPI(string latitude, string longitude, int radius, int page, bool woman_corner, bool specials_places, int mosque_type, string languageId)
        {
            try
            {
                // The constructor's lookup may not have finished, or found no cached position.
                userLocation = userLocation ?? await Geolocation.GetLastKnownLocationAsync() ?? await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
                // Searches only when neither coordinate's default text equals "0.0"; otherwise it
                // reports the GPS message and sends no request.
                if (!userLocation.Latitude.ToString().Equals("0.0") && !userLocation.Longitude.ToString().Equals("0.0"))
                {
                    await mHttpClientHelper.GetNearByMosque(userLocation.Latitude.ToString(CultureInfo.InvariantCulture), userLocation.Longitude.ToString(CultureInfo.InvariantCulture), radius, page, woman_corner, specials_places, mosque_type, languageId, (Result) =>
                    {
                        // Parsed as a Mosque array envelope; success requires
                        // ApiConst.CODE_SUCCESS.
                        BaseArrayModel<Mosque> response = JsonConvert.DeserializeObject<BaseArrayModel<Mosque>>(Result.Content.ReadAsStringAsync().Result);
                        if (response.code == ApiConst.CODE_SUCCESS)
                        {
                            mMosqueView.onNearByMosqueSuccess(response.data);
                        }
                        else
                        {
                            mMosqueView.onNearByMosqueFailure(response.message);
                        }
                    });
                }
                else
                {
                    mMosqueView.onNearByMosqueFailure("Please check GPS connection.");
                }

            }
            catch (Exception e)
            {
                // Any exception here, including a null position or a parse error, is reported with
                // a GPS message rather than a generic one.
                mMosqueView.onNearByMosqueFailure("Please check you GPS connection");
            }
        }
    }
}
