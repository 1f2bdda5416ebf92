/*
 * Drives a home-screen widget that shows six prayer names with their times for today, switching to
 * tomorrow's rows once the time of today's PrayerTypeId 6 row has passed. OnUpdate pushes freshly
 * built views to every instance of this provider, then starts a shared static five-second timer
 * whose handler rebuilds the views on the main thread. It also schedules a repeating one-minute
 * alarm that reaches AlarmReceiver, which sends an update broadcast back into OnUpdate only while
 * no timer exists. Prayer rows come from the Forms data manager when Xamarin.Forms is initialized,
 * and otherwise from the SQLite file opened read-only. OnDisabled stops the timer and cancels the
 * alarm.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using FormsEssentials;
using Torreria.Models.Home;
using System.Collections.Generic;
using Android.OS;
using torvano.Droid.SqlLite;
using SQLite;
using System.IO;
using Android.Content.PM;
using Android.Appwidget;
using static Android.Appwidget.AppWidgetManager;
namespace torvano.Droid.AppWidget

{
    /// <summary>
    /// Registered for the widget update action, with its provider settings in the appwidgetprovider
    /// XML resource; state that must outlive a single broadcast is kept in static fields.
    /// </summary>
    [BroadcastReceiver(Label = "@string/app_name")]
    [IntentFilter(new string[] {
                    AppWidgetManager.ActionAppwidgetUpdate
    })]
    [MetaData("android.appwidget.provider",
                  Resource = "@xml/appwidgetprovider")]
    public class AppWidget : AppWidgetProvider
    {
        // Set on each OnUpdate; the timer handler reads it from the instance whose OnTimedEvent
        // was attached, which is the one that created the timer.
        Context _context;
        // Action string that OnReceive compares with each incoming intent's action before opening
        // the settings app.
        static string AnnouncementClick = "AnnouncementClickTag";
        // Static so it outlives receiver instances; null means no timer has been created in this
        // process yet, which AlarmReceiver uses to decide whether to force an update.
        public static System.Timers.Timer widgetTimer = null;

        public override void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            try
            {
                _context = context;
                // Updating by component name applies the same views to every instance of this
                // provider, not only the ids passed in.
                var widgetComponent = new ComponentName(context, Java.Lang.Class.FromType(typeof(AppWidget)).Name
                );
                // Update the widget
                appWidgetManager.UpdateAppWidget(widgetComponent, BuildRemoteViews(context, appWidgetIds));

                // If the widget timer has not been created yet, create it and register an
                // event handler that gets triggered at each timer interval.
                if (widgetTimer == null)
                {
                    // The timer and its Elapsed handler are created only once per process, so
                    // repeated OnUpdate calls do not stack handlers.
                    widgetTimer = new System.Timers.Timer()
                    {
                        // Set the timer interval to 5 seconds.
                        Interval = 5000 //Some Interval
                    };
                    widgetTimer.Elapsed += OnTimedEvent;
                }
                // Runs on every OnUpdate, so a timer stopped by OnDisabled is switched back on
                // when a widget is added again.
                widgetTimer.Enabled = true;
                var alarm = (AlarmManager)context.GetSystemService(Context.AlarmService);

                var intent = new Intent(context, typeof(AlarmReceiver));
                intent.SetAction(WidgetConsts.ActionWakeup);
                // CancelCurrent drops any existing matching PendingIntent before this one is
                // created, so only the new one stays live for the alarm.
                var pendingIntent = PendingIntent.GetBroadcast(context, 0, intent, PendingIntentFlags.CancelCurrent);

                // First fires at once and then every 60000 ms; an ElapsedRealtime alarm does not
                // wake a sleeping device.
                alarm.SetRepeating(AlarmType.ElapsedRealtime, Android.OS.SystemClock.ElapsedRealtime(), 1000 * 60, pendingIntent);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the widget keeps whatever it last
                // displayed.
                ex.LogException(false);

            }
        }

        // Elapsed runs on a thread-pool thread every 5 seconds; the ids are read again on each
        // tick, so widgets added or removed since OnUpdate are covered.
        void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Post an Action that needs to perform the widget update
            // on the applications main thread
            (new Handler(Android.OS.Looper.MainLooper)).Post(() =>
            {

                // Get an instance of the widget manager.
                var manager = AppWidgetManager.GetInstance(Android.App.Application.Context);


                var widgetComponent = new ComponentName(_context, Java.Lang.Class.FromType(typeof(AppWidget)).Name
               );
                // Get the widget ids
                var widgetIds = manager.GetAppWidgetIds(widgetComponent);

                // Update the widget
                manager.UpdateAppWidget(widgetComponent, BuildRemoteViews(_context, widgetIds));
            });
        }

        // Builds a new RemoteViews on each call: names first, then times, then the click action
        // that opens SplashActivity from txtPrayerViewView.
        RemoteViews BuildRemoteViews(Context context, int[] appWidgetIds)
        {
            // Retrieve the widget layout.
            var widgetView = new RemoteViews(context.PackageName, Resource.Layout.PrayerTimingWidget);

            // Set the prayer names and times.
            SetTextViewText(widgetView, context);

            RegisterClicks(context, appWidgetIds, widgetView);

            // On opening the app from widget click on any one of Textview. 
            Intent launchActivity = new Intent(context, typeof(SplashActivity));
            // With request code 0 and UpdateCurrent, an existing matching PendingIntent is kept
            // and takes this intent's extras.
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, launchActivity, PendingIntentFlags.UpdateCurrent);
            widgetView.SetOnClickPendingIntent(Resource.Id.txtPrayerViewView, pendingIntent);
            return widgetView;
        }

        // Names are written before the try block, so they still appear when loading the times
        // fails.
        private void SetTextViewText(RemoteViews widgetView, Context context)
        {
            widgetView.SetTextViewText(Resource.Id.txtFajrPrayerName, context.Resources.GetString(Resource.String.fajr));
            widgetView.SetTextViewText(Resource.Id.txtZohrPrayerName, context.Resources.GetString(Resource.String.zohr));
            widgetView.SetTextViewText(Resource.Id.txtSunrisePrayerName, context.Resources.GetString(Resource.String.sunrise));
            widgetView.SetTextViewText(Resource.Id.txtAsrPrayerName, context.Resources.GetString(Resource.String.asr));
            widgetView.SetTextViewText(Resource.Id.txtMagribPrayerName, context.Resources.GetString(Resource.String.magrib));
            widgetView.SetTextViewText(Resource.Id.txtIshaaPrayerName, context.Resources.GetString(Resource.String.ishaa));
            try
            {
                // Two sources hold the same rows: the Forms data manager while Forms is
                // initialized, otherwise the database file opened directly.
                if (Xamarin.Forms.Forms.IsInitialized)
                {
                    List<Prayer> Prayers = null;
                    List<Prayer> NextDayPrayers = null;
                    // Each PGDate is parsed with the exact format "MM/dd/yyyy" and the current
                    // culture; if any row fails to parse, the exception ends the whole try and no
                    // times are written.
                    Prayers = FormsEssentials.DataManager<Prayer>.Instance.GetAll().Where(x => DateTime.ParseExact(x.PGDate, "MM/dd/yyyy", null) == DateTime.Now.Date).ToList();
                    if (Prayers != null && Prayers.Count > 0)
                    {
                        // If no row has PrayerTypeId 6, FirstOrDefault yields null and the
                        // property read throws, so the catch below leaves every time unset.
                        var ishaaprayer = Prayers.Where(x => x.PrayerTypeId == 6).FirstOrDefault().PrayerTimeDate;
                        // Example: at 21:00 with a type-6 time of 19:30 today, tomorrow's rows are
                        // loaded; if tomorrow has none, today's rows are kept.
                        if (DateTime.Now > ishaaprayer)
                        {
                            //try with next date
                            NextDayPrayers = FormsEssentials.DataManager<Prayer>.Instance.GetAll().Where(x => DateTime.ParseExact(x.PGDate, "MM/dd/yyyy", null) == DateTime.Now.Date.AddDays(1)).ToList();
                            if (NextDayPrayers != null && NextDayPrayers.Count > 0)
                            {
                                Prayers = NextDayPrayers;
                            }
                        }

                        // Type ids 1 to 6 map to Fajr, Sunrise, Zohr, Asr, Magrib and Isha; any
                        // other id is ignored, and a later row with the same id overwrites an
                        // earlier one.
                        foreach (var item in Prayers)
                        {
                            if (item.PrayerTypeId == 1)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtFajrPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 2)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtSunrisePrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 3)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtZohrPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 4)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtAsrPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 5)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtMagribPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 6)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtIshaPrayerTime, item.PrayerTime);
                            }
                        }
                    }
                }
                else
                {

                    // Opened read-only so the widget cannot change the data; the third argument
                    // makes sqlite-net read DateTime columns as ticks.
                    var dbName = "SQLiteEx.db3";
                    var dbPath = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, dbName);
                    // The using declaration disposes the connection at the end of the else block,
                    // after both queries.
                    using var sqLiteConnection = new SQLiteConnection(dbPath, SQLiteOpenFlags.ReadOnly, true);
                    var sqlMananger = new SqlManager<Prayer>(sqLiteConnection);
                    List<Prayer> Prayers = null;
                    List<Prayer> NextDayPrayers = null;
                    Prayers = sqlMananger.Get().Where(x => DateTime.ParseExact(x.PGDate, "MM/dd/yyyy", null) == DateTime.Now.Date).ToList();
                    if (Prayers != null && Prayers.Count > 0)
                    {
                        var ishaaprayer = Prayers.Where(x => x.PrayerTypeId == 6).FirstOrDefault().PrayerTimeDate;
                        if (DateTime.Now > ishaaprayer)
                        {
                            //try with next date
                            NextDayPrayers = sqlMananger.Get().Where(x => DateTime.ParseExact(x.PGDate, "MM/dd/yyyy", null) == DateTime.Now.Date.AddDays(1)).ToList();
                            if (NextDayPrayers != null && NextDayPrayers.Count > 0)
                            {
                                Prayers = NextDayPrayers;
                            }
                        }

                        foreach (var item in Prayers)
                        {
                            if (item.PrayerTypeId == 1)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtFajrPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 2)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtSunrisePrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 3)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtZohrPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 4)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtAsrPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 5)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtMagribPrayerTime, item.PrayerTime);
                            }
                            else if (item.PrayerTypeId == 6)
                            {
                                widgetView.SetTextViewText(Resource.Id.txtIshaPrayerTime, item.PrayerTime);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }


        void RegisterClicks(Context context, int[] appWidgetIds, RemoteViews widgetView)
        {
            var intent = new Intent(context, typeof(AppWidget));
            intent.SetAction(AppWidgetManager.ActionAppwidgetUpdate);
            intent.PutExtra(AppWidgetManager.ExtraAppwidgetIds, appWidgetIds);
            var pendingIntent = PendingIntent.GetBroadcast(context, 0, intent, PendingIntentFlags.UpdateCurrent);

        }


        // Flags of 0 mean an existing matching PendingIntent is returned as it is, without
        // replacing its extras.
        private PendingIntent GetPendingSelfIntent(Context context, string action)
        {
            var intent = new Intent(context, typeof(AppWidget));
            intent.SetAction(action);
            return PendingIntent.GetBroadcast(context, 0, intent, 0);
        }

        // The base call comes first, so standard widget broadcasts are still dispatched to
        // OnUpdate and OnDisabled before the custom action is checked.
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                base.OnReceive(context, intent);
                if (AnnouncementClick.Equals(intent.Action))
                {
                    PackageManager pm = context.PackageManager;

                    try
                    {
                        // Gets your custom packagename 
                        string appname = "com.android.settings";


                        // Any failure here, including a null launch intent, ends the method
                        // quietly through the inner catch.
                        Intent launchIntent = pm.GetLaunchIntentForPackage(appname);
                        context.StartActivity(launchIntent);
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException(false);

            }

        }

        // Runs when the last widget instance is removed; the timer is stopped but kept, so a new
        // widget re-enables the same instance, and the wake-up alarm is cancelled until OnUpdate
        // sets it again.
        public override void OnDisabled(Context context)
        {
            if (widgetTimer != null)
            {
                widgetTimer.Enabled = false;
            }
            // Built with the same component and action as in OnUpdate, so the PendingIntent
            // matches and Cancel removes that alarm.
            var intent = new Intent(context, typeof(AlarmReceiver));
            intent.SetAction(WidgetConsts.ActionWakeup);
            ((AlarmManager)context.GetSystemService(Context.AlarmService)).Cancel(PendingIntent.GetBroadcast(context, 0, intent, 0));
            base.OnDisabled(context);
        }



        // Sends the standard update broadcast with every current widget id; base.OnReceive turns
        // it into an OnUpdate call.
        public static void UpdateAppWidget(Context context)
        {
            var intent = new Intent(context, typeof(AppWidget));
            intent.SetAction(AppWidgetManager.ActionAppwidgetUpdate);
            int[] ids = AppWidgetManager.GetInstance(context).GetAppWidgetIds(new ComponentName(context, Java.Lang.Class.FromType(typeof(AppWidget))));
            intent.PutExtra(AppWidgetManager.ExtraAppwidgetIds, ids);
            context.SendBroadcast(intent);
        }
    }


    /// <summary>
    /// Gets the one-minute alarm and forces an update only while the static timer is null, for
    /// example after the process has restarted and static fields have been reset; once the timer
    /// exists, it handles refreshing.
    /// </summary>
    [BroadcastReceiver]
    [IntentFilter(new string[] { WidgetConsts.ActionWakeup })]
    public class AlarmReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action.Equals(WidgetConsts.ActionWakeup))
            {
                if (AppWidget.widgetTimer == null)
                {
                    AppWidget.UpdateAppWidget(context);
                }
            }
        }
    }
}
