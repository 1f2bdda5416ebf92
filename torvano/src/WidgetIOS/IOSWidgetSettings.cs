/*
 * Passes a city id, a language id, six prayer-time strings and a database connection string to the
 * iOS widget, through the IWidgetIOS implementation that DependencyService resolves. Every method
 * does nothing on any platform other than iOS, so shared code can call them without its own
 * platform check. Nothing is cached here, and each call resolves the service again.
 */
using System;
using Xamarin.Forms;

namespace torvano.WidgetIOS
{
    public static class IOSWidgetSettings
    {
        /// <summary>
        /// The call is wrapped in a try block whose catch is empty, so any exception from resolving
        /// or calling the service never reaches the caller.
        /// </summary>
        public static void SetSharedCityId(int cityid)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // If no implementation is registered, DependencyService.Get returns null, and
                    // the resulting NullReferenceException is absorbed by the catch.
                    DependencyService.Get<IWidgetIOS>().SetSharedCityId(cityid);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// This uses the same try and empty catch pattern as SetSharedCityId.
        /// </summary>
        public static void SetSharedLanguage(int Languageid)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<IWidgetIOS>().SetSharedLanguage(Languageid);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Unlike the id and connection setters, this setter and the other prayer-time setters have
        /// no try block, so an exception thrown here propagates to the caller.
        /// </summary>
        public static void SetSharedFajirData(string data)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IWidgetIOS>().SetSharedFajirData(data);
            }
        }

        public static void SetSharedSunriseData(string data)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IWidgetIOS>().SetSharedSunriseData(data);
            }
        }

        public static void SetSharedDuharData(string data)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IWidgetIOS>().SetSharedDuharData(data);
            }
        }

        public static void SetSharedAsrData(string data)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IWidgetIOS>().SetSharedAsrData(data);
            }
        }

        public static void SetSharedMagrebData(string data)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IWidgetIOS>().SetSharedMagrebData(data);
            }
        }

        public static void SetSharedIshaData(string data)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IWidgetIOS>().SetSharedIshaData(data);
            }
        }
        /// <summary>
        /// Any exception is swallowed here too, as in the id setters.
        /// </summary>
        public static void SetSharedDbConnection(string dbconnection)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<IWidgetIOS>().SetSharedDbConnection(dbconnection);
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
