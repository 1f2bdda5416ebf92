/*
 * Schedules, cancels and shows Android notifications for prayer times behind the shared
 * ILocalNotificationService interface, registered with Xamarin.Forms' DependencyService.
 * LocalNotification turns a Prayer's date and time into an exact AlarmManager wake-up. Its
 * broadcast goes to ScheduledAlarmHandler carrying the prayer as XML. Each scheduled alarm is
 * recorded in Settings.LocalNotificationList as a random request code paired with a prayer id.
 * Cancel, DirectCancel and RemoveAllPendingNotification read that list to rebuild the identical
 * PendingIntent, which is what lets AlarmManager find and drop the alarm.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Torreria.Models.Home;
using torvano.DependencyServices;
using torvano.Droid.DependencyServices;
using torvano.Helpers;
using torvano.Models;
using Java.Text;
using Java.Util;
using Locale = Java.Util.Locale;

[assembly: Xamarin.Forms.Dependency(typeof(torvano.Droid.DependencyServices.LocalNotificationService))]
namespace torvano.Droid.DependencyServices
{
    public class LocalNotificationService : ILocalNotificationService
    {
        public event EventHandler NotificationReceived;

        public void ReceiveNotification(string title, string message)
        {
            NotificationEventArgs args = new NotificationEventArgs
            {
                Title = title,
                Message = message,
            };
            // Raised with a null sender; subscribers get the title and message only through the
            // NotificationEventArgs.
            NotificationReceived?.Invoke(null, args);
        }

        public void RemoteNotification(string title, string message)
        {
            // An empty or null title is replaced by a fixed fallback, and the channel id is built
            // from the title, so each distinct title gives its own channel id.
            title = string.IsNullOrEmpty(title) ? "555" : title;
            var channelId = $"TORRERIA-PushNotification-{title}";
            var notification = new NotificationCompat.Builder(Application.Context, channelId)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Resource.Drawable.notification_icon)
                .Build();

            var notificationManager = Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

            // Posts under a fixed notification id, so a newer remote notification replaces the one
            // shown before it.
            notificationManager.Notify(555, notification);
        }

        private int _notificationIconId { get; set; }
        public void LocalNotification(Prayer prayerTimeModel)
        {
            // The prayer's DateTime is written out as text and parsed back by Java's formatter to
            // get a java.util.Date; the dashed pattern is tried only when the slash pattern throws
            // ParseException.
            var sdf = new SimpleDateFormat("MM/dd/yyyy HH:mm", Locale.English);
            var sdf2 = new SimpleDateFormat("MM-dd-yyyy HH:mm", Locale.English);
            Date date = null;
            try
            {
                date = sdf.Parse(prayerTimeModel.FinalDateTime.ToString("MM/dd/yyyy HH:mm"));
            }
            catch (ParseException e)
            {
                try
                {
                    date = sdf2.Parse(prayerTimeModel.FinalDateTime.ToString("MM-dd-yyyy HH:mm"));
                }
                catch (Exception exception)
                {
                }
                System.Console.WriteLine(e);
            }

            // If neither pattern parsed, nothing is scheduled and nothing is stored.
            if (date == null) return;
            var cal = Calendar.Instance;
            cal.Time = date;

            // Starts from the current moment and overwrites its date and time fields with the
            // prayer's, with seconds and milliseconds zeroed, so the alarm falls on the exact
            // minute.
            Calendar alarmCal = Calendar.Instance;
            alarmCal.Set(CalendarField.Year, cal.Get(CalendarField.Year));
            alarmCal.Set(CalendarField.Month, cal.Get(CalendarField.Month));
            alarmCal.Set(CalendarField.Date, cal.Get(CalendarField.Date));
            alarmCal.Set(CalendarField.MilliSecond, 0);
            alarmCal.Set(CalendarField.Second, 0);
            alarmCal.Set(CalendarField.Minute, cal.Get(CalendarField.Minute));
            alarmCal.Set(CalendarField.HourOfDay, cal.Get(CalendarField.HourOfDay));

            // An alarm time that is not in the future is pushed one day ahead: for a prayer at
            // 05:30 checked at 06:00 the same day, the alarm is set for 05:30 the next day.
            if (alarmCal.CompareTo(Calendar.Instance) <= 0)
            {
                alarmCal.Add(CalendarField.Date, 1); // Move alarm to next day
            }

            // PrayerWithIKamahId wins when it parses to a positive number; TryParse leaves 0 on
            // failure, so "" or "abc" fall back to PrayerTimeId, while "12" gives 12.
            int newPrayerId = 0;
            int.TryParse(prayerTimeModel.PrayerWithIKamahId, out newPrayerId);
            newPrayerId = newPrayerId <= 0 ? prayerTimeModel.PrayerTimeId : newPrayerId;
            // The action string embeds this id, so intents for different prayers do not match when
            // Android compares PendingIntents.
            var intent = CreateIntent(newPrayerId);

            var serializedPrayer = SerializeNotification(prayerTimeModel);
            intent.PutExtra(ScheduledAlarmHandler.LocalNotificationKey, serializedPrayer);
            // A six-digit request code from 100000 to 999998; it is stored with the prayer id
            // because cancelling needs this same code and intent to rebuild a matching
            // PendingIntent.
            var requestCode = new System.Random().Next(100000, 999999).ToString("D6");
            var notifications = Settings.LocalNotificationList;
            notifications.Add(new LocalNotificationModel
            {
                Id = Convert.ToInt32(requestCode),
                PrayerTimeId = newPrayerId
            });
            // The list is assigned back so the change is written to Settings.
            Settings.LocalNotificationList = notifications;
            var pendingIntent =
                PendingIntent.GetBroadcast(Application.Context, Convert.ToInt32(requestCode), intent, PendingIntentFlags.Immutable);
            // RtcWakeup fires at the wall-clock time in alarmCal and wakes the device if it is
            // asleep.
            GetAlarmManager().SetExact(AlarmType.RtcWakeup, alarmCal.TimeInMillis, pendingIntent);
        }

        /// <summary>
        /// Same steps as Cancel, for an id given as text; text that does not parse becomes id 0.
        /// </summary>
        public void DirectCancel(string prayerTimeId)
        {
            #region cancel notification

            var notifications = Settings.LocalNotificationList;
            int newPrayerId = 0;
            int.TryParse(prayerTimeId, out newPrayerId);
            // Only the first stored entry for this prayer id is cancelled and removed.
            var notification = notifications.Where(x => x.PrayerTimeId == newPrayerId).FirstOrDefault();

            if (notification != null)
            {
                var intent = CreateIntent(newPrayerId);

                // Rebuilt with the stored request code and the same action used at scheduling, so
                // AlarmManager.Cancel matches the pending alarm.
                var pendingIntent = PendingIntent.GetBroadcast(Application.Context, notification.Id, intent, PendingIntentFlags.Immutable);

                GetAlarmManager().Cancel(pendingIntent);

                notifications.Remove(notification);
                Settings.LocalNotificationList = notifications;
            }

            // After the alarm step, every notification this app shows is cleared, then the one
            // posted under this prayer id.
            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(Application.Context);

            // cancelAll() or using NotifyID.
            notificationManager.CancelAll();
            notificationManager.Cancel(newPrayerId);

            #endregion
        }

        public void Cancel(int prayerTimeId)
        {
            #region cancel notification

            var notifications = Settings.LocalNotificationList;

            var notification = notifications.Where(x => x.PrayerTimeId == prayerTimeId).FirstOrDefault();

            if (notification != null)
            {
                var intent = CreateIntent(prayerTimeId);

                var pendingIntent = PendingIntent.GetBroadcast(Application.Context, notification.Id, intent, PendingIntentFlags.Immutable);

                GetAlarmManager().Cancel(pendingIntent);

                notifications.Remove(notification);
                Settings.LocalNotificationList = notifications;
            }

            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(Application.Context);

            // cancelAll() or using NotifyID.
            notificationManager.CancelAll();
            notificationManager.Cancel(prayerTimeId);

            #endregion
        }

        /// <summary>
        /// Returns the package manager's launch intent for this app, which is null if the package
        /// has no launcher activity.
        /// </summary>
        public static Intent GetLauncherActivity()
        {
            return Application.Context.PackageManager.GetLaunchIntentForPackage(Application.Context.PackageName);
        }

        private Intent CreateIntent(int id)
        {
            return new Intent(Application.Context, typeof(ScheduledAlarmHandler))
                .SetAction("LocalNotifierIntent" + id.ToString());
        }

        private AlarmManager GetAlarmManager()
        {
            return Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
        }

        private string SerializeNotification(Prayer notification)
        {
            // Uses the runtime type, so a subclass of Prayer is written with its own fields as
            // well.
            var xmlSerializer = new XmlSerializer(notification.GetType());
            using (var stringWriter = new StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, notification);
                return stringWriter.ToString();
            }
        }

        private readonly DateTime _jan1st1970 = new DateTime
            (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Cancels every recorded alarm, then empties the stored list; notifications already on
        /// screen are left alone.
        /// </summary>
        public void RemoveAllPendingNotification()
        {
            var notifications = Settings.LocalNotificationList;
            foreach (var notification in notifications)
            {
                // Each PendingIntent is rebuilt from the stored request code and prayer id, the
                // same pair LocalNotification used.
                var pendingIntent = PendingIntent.GetBroadcast(Application.Context, notification.Id, CreateIntent(notification.PrayerTimeId), PendingIntentFlags.Immutable);
                GetAlarmManager().Cancel(pendingIntent);
            }
            notifications.Clear();
            Settings.LocalNotificationList = notifications;
        }
    }
}
