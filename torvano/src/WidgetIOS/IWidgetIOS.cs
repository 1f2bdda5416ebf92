/*
 * Declares setters that hand a city id, a language id, six daily time strings and a database
 * connection string to the widget.
 */
namespace torvano.WidgetIOS
{
    public interface IWidgetIOS
    {
        void SetSharedCityId(int cityid);
        void SetSharedLanguage(int Languageid);
        /// <summary>
        /// Each time slot takes a plain string, so any formatting happens before the call.
        /// </summary>
        void SetSharedFajirData(string data);
        void SetSharedSunriseData(string data);
        void SetSharedDuharData(string data);
        void SetSharedAsrData(string data);
        void SetSharedMagrebData(string data);
        void SetSharedIshaData(string data);
        void SetSharedDbConnection(string dbconnection);
    }
}
