/*
 * Holds the intent action names the home-screen widget uses: one custom wakeup action plus
 * Android's standard widget update and disabled broadcasts.
 */
namespace torvano.Droid.AppWidget
{
    public static class WidgetConsts
    {
        public const string ActionWakeup = "ae.gov.torreria.PrayerTimings.WIDGET_WAKEUP";
        public const string ActionWidgetUpdate = "android.appwidget.action.APPWIDGET_UPDATE";
        public const string ActionWidgetDisabled = "android.appwidget.action.APPWIDGET_DISABLED";
    }
}
